using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Collections;

/// <summary>
/// A Switch component mimicking the default iPhone switch. Not compatible with Toggle and ToggleGroup.
/// </summary>
public class Switch : MonoBehaviour, IPointerClickHandler
{
	/// <summary>
	/// Sent when the state of the switch changed.
	/// </summary>
	[Serializable] public class OnSwitchListener : UnityEvent<bool> { }

	/// <summary>
	/// Sent when the switch is turned on.
	/// </summary>
	[Serializable] public class OnSwitchOnListener : UnityEvent { }

	/// <summary>
	///  Sent when the switch is turned off.
	/// </summary>
	[Serializable] public class OnSwitchOffListener : UnityEvent { }

	private SwitchHandle handle;
	public RectTransform Handle;
	public float AnimationDuration = 0.2f;

	public bool DefaultValue;

	/// <summary>
	/// Sent when the state of the switch changed.
	/// </summary>
	public OnSwitchListener OnSwitch;

	/// <summary>
	/// Sent when the switch is turned on.
	/// </summary>
	public OnSwitchOnListener OnSwitchOn;

	/// <summary>
	///  Sent when the switch is turned off.
	/// </summary>
	public OnSwitchOffListener OnSwitchOff;

	bool initialized;
	bool _isOn;

	/// <summary>
	/// The state of the switch.
	/// </summary>
	public bool IsOn
	{
		get { return _isOn; }
		set
		{
			// Setting the same value fires no events.
			if (value == _isOn) return;
			_isOn = value;
			if (OnSwitch != null)
				OnSwitch.Invoke(value);

			if (OnSwitchOn != null)
			{
				if (value)
					OnSwitchOn.Invoke();
			}

			if (OnSwitchOff != null)
			{
				if (!value)
					OnSwitchOff.Invoke();
			}
		}
	}

	/// <summary>
	/// Set the IsOn state without animation. Does not invoke listeners.
	/// </summary>
	public void SetIsOnImmediately(bool isOn)
	{
		// Despite the summary, this passes true; neither overload ever calls listeners, because
		// they are detached below.
		SetIsOnImmediately(isOn, true);
	}

	/// <summary>
	/// Set the IsOn state without animation.
	/// </summary>
	public void SetIsOnImmediately(bool isOn, bool invokeListeners)
	{
		var onSwitch = OnSwitch;
		var onSwitchOn = OnSwitchOn;
		var onSwitchOff = OnSwitchOff;
		// Listeners are detached while IsOn changes so no event fires, then restored.
		OnSwitch = null;
		OnSwitchOn = null;
		OnSwitchOff = null;
		// Ensures the handle exists before UpdatePosition is called.
		Initialize();
		IsOn = isOn;
		handle.UpdatePosition();
		OnSwitch = onSwitch;
		OnSwitchOn = onSwitchOn;
		OnSwitchOff = onSwitchOff;
	}

    void Awake()
    {
		Initialize();
    }

    void Initialize()
    {
		if (initialized) return;
		initialized = true;
		// Adds a new SwitchHandle to Handle each time it runs, so it must run only once; Handle
		// must be assigned.
		ForceInitialize();
    }

    void ForceInitialize()
    {
		handle = Handle.gameObject.AddComponent<SwitchHandle>();
		handle.Switch = this;
		
		// Re-enters Initialize, but initialized is already true so there is no recursion.
		SetIsOnImmediately(DefaultValue);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Toggle();
    }

    public bool Toggle()
    {
        IsOn = !IsOn;
        // State and events change at once; only the handle position animates.
        StartCoroutine(handle.Animate(AnimationDuration));
        return IsOn;
    }

    public class SwitchHandle : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public Switch Switch;

        RectTransform handle;
        RectTransform container;
        Vector2 originalPosition;
        bool initialized;

        void Start()
        {
            Initialize();
        }

        void Initialize()
        {
            if (initialized) return;
            initialized = true;
            ForceInitialize();
        }

        void ForceInitialize()
        {
            // Container is the Switch's own RectTransform; the handle travels from 0 to container
            // width minus handle width.
            container = Switch.GetComponent<RectTransform>();
            handle = GetComponent<RectTransform>();
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            originalPosition = handle.anchoredPosition;
        }

        public void OnDrag(PointerEventData eventData)
        {
            float dragLimit = container.rect.width - handle.rect.width;
            var position = originalPosition + eventData.position - eventData.pressPosition;

            handle.anchoredPosition = new Vector2(Mathf.Clamp(position.x, 0, dragLimit), handle.anchoredPosition.y);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // Releasing at or past the middle turns the switch on, e.g. x 30 of a 60 range gives
            // 0.5, which is on.
            var normalizedPos = handle.anchoredPosition.x / (container.rect.width - handle.rect.width);
            Switch.IsOn = normalizedPos >= 0.5f;
            StartCoroutine(Animate(Switch.AnimationDuration));
        }

        public IEnumerator Animate(float seconds)
        {
            float goal = Switch.IsOn ? container.rect.width - handle.rect.width : 0;

            float timePassed = 0;
            float initialOffset = handle.anchoredPosition.x;
            float currentOffset = initialOffset;
            float difference = goal - initialOffset;
            float normalizedTime = 0;

            const float EPS = 0.2f;
            // Extra 0.2 s lets the loop stop even if the position never exactly equals the goal.
            float stoppingTime = seconds + EPS;
            do
            {
                // Linear motion from the start offset; seconds of 0 gives a clamped value of 1
                // after NaN... so it jumps straight to goal.
                normalizedTime = Mathf.Clamp(timePassed / seconds, 0, 1);
                currentOffset = initialOffset + difference * normalizedTime;
                if (handle != null)
                    handle.anchoredPosition = new Vector2(currentOffset, handle.anchoredPosition.y);
                yield return new WaitForEndOfFrame();
                timePassed += Time.unscaledDeltaTime;
                
            } while (handle.anchoredPosition.x != goal && timePassed < stoppingTime);
        }

        public void UpdatePosition()
        {
            // May be called before Start, so fields are filled here first.
            Initialize();
            var x = Switch.IsOn ? container.rect.width - handle.rect.width : 0;
            handle.anchoredPosition = new Vector2(x, handle.anchoredPosition.y);
        }
    }
}
