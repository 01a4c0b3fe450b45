/*
 * Adds up hours from each Result, clamped to 0 to timeMax, and shows the total as a bar that grows
 * from zero to its authored width. Start must run before UpdateTime so that the full width is
 * stored.
 */
using UnityEngine;
using UnityEngine.Events;

public class TimeManager : MonoBehaviour
{
    [SerializeField] int timeMax = 72;
    
    [SerializeField] RectTransform greenTime;
    [SerializeField] int currentTime;

    [SerializeField] UnityEvent blazingManOver;
    
    float fullTimeXSize;

    void Start()
    {
        fullTimeXSize = greenTime.rect.width;
        currentTime = 0;

        greenTime.sizeDelta = new Vector2(0, greenTime.rect.height);
    }

    public void UpdateTime(Result result)
    {
        currentTime += result.hour;
        if(currentTime < 0)
        {
            currentTime = 0;
        }
        if(currentTime > timeMax)
        {
            currentTime = timeMax;
        }
        // Integer division truncates the fill: 10 of 72 hours gives 1000 / 72 = 13 percent.
        int timePer = currentTime * 100 / timeMax;

        greenTime.sizeDelta = new Vector2(fullTimeXSize * timePer / 100, greenTime.rect.height);

        // Because of the clamp, this fires on reaching timeMax and again on every later call while
        // the bar is full.
        if(currentTime >= timeMax)
        {
            blazingManOver.Invoke();
        }
    }
}
