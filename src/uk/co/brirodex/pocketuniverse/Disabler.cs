/*
 * Turns a set of objects on or off depending on whether the local time falls inside a 30-day
 * window that starts in December. It passes the same flag to the body selection view. Both ends of
 * the window are exclusive.
 */
namespace uk.co.brirodex.pocketuniverse
{
    using UnityEngine;

    public class Disabler : MonoBehaviour
    {

        public GameObject[] ChristmasPeriodEnable;

        public void Initialize()
        {
            Bootstrap Bootstrap = Bootstrap.GetInstance();
            System.DateTime Today = System.DateTime.Now;
            // In January the window start is taken from the previous year, so days early in
            // January still fall inside the window that began the prior December.
            System.DateTime ChristmasStarts = new System.DateTime(Today.Month == 1 ? Today.Year - 1 : Today.Year, 12, 10);
            System.DateTime ChristmasEnds = ChristmasStarts.AddDays(30);

            bool IsChristmasPeriod = Today > ChristmasStarts && Today < ChristmasEnds;

            foreach (GameObject child in ChristmasPeriodEnable)
            {
                child.SetActive(IsChristmasPeriod);
            }

            Bootstrap.Game.HeadsUpDisplay.BodySelectionView.IsChristmas = IsChristmasPeriod;


        }
    }
}
