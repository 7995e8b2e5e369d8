/*
 * Keeps an integer clamped to Minimum..Maximum and in step with an InputField and with plus and
 * minus buttons. Awake attaches a private button component to each Button: a click steps by 1, and
 * holding a button repeats steps that grow with the hold time. Add and Subtract set the value,
 * rewrite the field text and raise the int and float change events. Typing into the field only
 * sets Value and raises neither event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/*
 * Integer Selector class. Allows you to easily add an integer slider to your scene.
 */

public class IntegerSelector : MonoBehaviour
{
    public InputField InputField;
    public Button PlusButton;
    public Button MinusButton;

    public OnValueChangedListenerInt OnValueChangedInt;
    public OnValueChangedListenerFloat OnValueChangedFloat;

    private int _value;
    public int Minimum = int.MinValue;
    public int Maximum = int.MaxValue;

	public int Value
	{
		get { return _value; }
        set
        {
            // Out-of-range values are clamped, not rejected; with Maximum 10, setting 15 stores
            // 10.
            if(value > Maximum)
            {
                value = Maximum;
            }
            else if(value < Minimum)
            {
                value = Minimum;
            }

            _value = value;
        }
    }

	private void Awake()
	{
		IntegerSelectorButton plus = PlusButton.gameObject.AddComponent<IntegerSelectorButton>();
		plus.Selector = this;
		plus.OnModify.AddListener(Add);
		PlusButton.onClick.AddListener(() => plus.OnClick());

		IntegerSelectorButton minus = MinusButton.gameObject.AddComponent<IntegerSelectorButton>();
		minus.Selector = this;
		minus.OnModify.AddListener(Subtract);
		MinusButton.onClick.AddListener(() => minus.OnClick());	

        InputField.text = string.Empty + Value;
	    InputField.onValueChanged.AddListener((string input) =>
	    {
		    int tmp = Value;
			// int.TryParse writes 0 to tmp when the text does not parse, so empty or non-numeric
			// text sets Value to 0, clamped into range.
			int.TryParse(input, out tmp);
			Value = tmp;
	    });	
	}

    public void Add(int amount)
    {
	    // A sum below Value for a positive amount means int overflow, so the result is pinned to
	    // int.MaxValue, which the setter still clamps to Maximum.
	    if (amount > 0 && Value + amount < Value)
	    {
		    Value = int.MaxValue;
	    }
	    else
	    {
	        Value+= amount;
	    }

		InputField.text = string.Empty + Value;

		if (OnValueChangedInt != null)
		{
			OnValueChangedInt.Invoke (Value);
		}

		if (OnValueChangedFloat != null)
		{
			OnValueChangedFloat.Invoke ((float)Value);
		}
    }

    public void Subtract(int amount)
    {
	    if (amount > 0 && Value - amount > Value)
	    {
		    Value = int.MinValue;
	    }
	    else
		{
		    Value-= amount;
	    }

		InputField.text = string.Empty + Value;

		if (OnValueChangedInt != null)
		{
			OnValueChangedInt.Invoke (Value);
		}

		if (OnValueChangedFloat != null)
		{
			OnValueChangedFloat.Invoke ((float)Value);
		}
    }

    [System.Serializable]
    public class OnValueChangedListenerInt : UnityEvent<int>
    {
    }

	[System.Serializable]
	public class OnValueChangedListenerFloat : UnityEvent<float>
	{
	}

	private class IntegerSelectorButton : MonoBehaviour , IPointerDownHandler 
	{
		public IntegerSelector Selector;
		private int accelerator;

		public OnModifyListener OnModify = new OnModifyListener();

		private bool pressed;
		private float timeSincePress;

		public void OnClick()
		{
			OnModify.Invoke(1);
		}

		public void OnPointerDown(PointerEventData data)
		{
			pressed = true;
			timeSincePress = 0f;
		}

		private void Update()
		{
			// Any release of the left mouse button ends the hold, wherever the pointer is.
			if (Input.GetMouseButtonUp(0))
			{
				pressed = false;
			}

			if (!pressed)
			{
				return;
			}

			// The step is whole seconds held, squared: 0 during the first second, then 1, 4, 9,
			// applied on every frame while pressed.
			accelerator = (int)timeSincePress;
			accelerator *= accelerator;
			OnModify.Invoke(accelerator);

			timeSincePress += Time.unscaledDeltaTime;
		}

		public class OnModifyListener : UnityEvent<int>
		{
		}
	}
}
