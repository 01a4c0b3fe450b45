/*
 * Tilts a card image around its z axis as the pointer moves sideways, and fires UnityEvents to
 * preview, mark and confirm a left or right answer. StartClick stores the press position and turns
 * on tracking in Update; StopClick turns it off and either fires a validation event or snaps the
 * card back. Boolean flags record which preview and marker are showing, so each event fires once
 * when the angle enters a zone rather than on every frame. ResetToCardImg and ResetToResultImg
 * clear these flags between cards.
 */
using UnityEngine;
using UnityEngine.Events;

public class Swiper : MonoBehaviour
{
    [Header("Config")]
    [SerializeField] private GameObject img;
    [SerializeField] private GameObject imgLeftChose;
    [SerializeField] private GameObject imgRightChose;
    /// <summary>
    /// Horizontal pixels of drag that map to 100 degrees; 90 px gives 100, which maxAngle then
    /// clamps to 70.
    /// </summary>
    private float maxDist = 90;
    private float maxAngle = 70;
    /// <summary>
    /// A release beyond ±45 degrees confirms a side; anything inside returns the card to neutral.
    /// </summary>
    private float validationAngle = 45;

    [Header("Sounds")]
    [SerializeField] private AudioSource source;
    [SerializeField] private AudioClip newCard;
    [SerializeField] private AudioClip result;

    [Header("Flow")]
    [SerializeField] UnityEvent displayLeftAnswer;
    [SerializeField] UnityEvent displayRightAnswer;
    [SerializeField] UnityEvent comebackToNeutral;
    [SerializeField] UnityEvent validateLeft;
    [SerializeField] UnityEvent validateRight;

    private bool swipping;
    private float currentAngle;
    private Vector3 initPos;
    /// <summary>
    /// Update compares these flags with the angle zones so each event fires only when a zone
    /// changes.
    /// </summary>
    private bool isLeftAnswerDisplay;
    private bool isRightAnswerDisplay;
    private bool isLeftAnswerChose;
    private bool isRightAnswerChose;
    private bool isInsightDisplay;
    private bool isResultDisplay;


    /// <summary>
    /// Clears every flag so the next drag fires its preview events again, then plays the new-card
    /// clip; swipping and currentAngle are left unchanged.
    /// </summary>
    public void ResetToCardImg()
    {
        transform.localRotation = Quaternion.identity;
        img.SetActive(true);
        isResultDisplay = false;
        isLeftAnswerDisplay = false;
        isRightAnswerDisplay = false;
        isInsightDisplay = false;
        isLeftAnswerChose = false;
        isRightAnswerChose = false;
        imgLeftChose.SetActive(false);
        imgRightChose.SetActive(false);
        source.PlayOneShot(newCard);
    }

    /// <summary>
    /// Same reset as ResetToCardImg, but sets isResultDisplay and plays the result clip.
    /// </summary>
    public void ResetToResultImg()
    {
        transform.localRotation = Quaternion.identity;
        img.SetActive(true);
        isLeftAnswerDisplay = false;
        isRightAnswerDisplay = false;
        isInsightDisplay = false;
        isResultDisplay = true;
        isLeftAnswerChose = false;
        isRightAnswerChose = false;
        imgLeftChose.SetActive(false);
        imgRightChose.SetActive(false);
        source.PlayOneShot(result);
    }

    public void Hide()
    {
        img.SetActive(false);
    }

    /// <summary>
    /// Update does nothing until this sets swipping, and angles are measured from the position
    /// stored here.
    /// </summary>
    public void StartClick()
    {
        initPos = Input.mousePosition;
        swipping = true;
    }

    private void Update()
    {
        if(!swipping) return;

        // The angle is positive when the pointer is left of the press point; a 36 px move left
        // gives 36 * 100 / 90 = 40 degrees.
        currentAngle = ((initPos.x - Input.mousePosition.x) * 100 / maxDist);
        if (currentAngle < -maxAngle) currentAngle = -maxAngle;
        if (currentAngle > maxAngle) currentAngle = maxAngle;

        if(currentAngle < -5)
        {
            // This fires again after a switch from the right side, or after the neutral zone has
            // cleared isInsightDisplay.
            if(!isLeftAnswerDisplay || !isInsightDisplay)
            {
                displayLeftAnswer.Invoke();
                
                isLeftAnswerDisplay = true;
                isRightAnswerDisplay = false;
                isInsightDisplay = true;
            }
        }
        
        if(currentAngle > 5)
        {
            if(!isRightAnswerDisplay || !isInsightDisplay)
            {
                displayRightAnswer.Invoke();

                isRightAnswerDisplay = true;
                isLeftAnswerDisplay = false;
                isInsightDisplay = true;
            }
        }

        // Past ±45 degrees the matching marker image turns on and the other turns off.
        if(currentAngle < -validationAngle && !isLeftAnswerChose)
        {
            imgLeftChose.SetActive(true);
            isLeftAnswerChose = true;
            imgRightChose.SetActive(false);
            isRightAnswerChose = false;
        }

        if(currentAngle > validationAngle && !isRightAnswerChose)
        {
            imgLeftChose.SetActive(false);
            isLeftAnswerChose = false;
            imgRightChose.SetActive(true);
            isRightAnswerChose = true;
        }

        // Back between the thresholds, any shown marker is cleared.
        if(currentAngle > -validationAngle && currentAngle < validationAngle)
        {
            if(isLeftAnswerChose || isRightAnswerChose)
            {
                imgLeftChose.SetActive(false);
                isLeftAnswerChose = false;
                imgRightChose.SetActive(false);
                isRightAnswerChose = false;
            }
        }

        // Only strictly inside ±5 counts as neutral; exactly ±5 keeps the current preview.
        if(currentAngle > -5 && currentAngle < 5)
        {
            if(isInsightDisplay)
            {
                comebackToNeutral.Invoke();
                isInsightDisplay = false;
            }
        }

        transform.localRotation = Quaternion.Euler(0,0,currentAngle);
    }

    /// <summary>
    /// Uses the last angle Update computed, and exactly ±45 falls to the neutral branch. The
    /// validation branches leave the rotation and markers in place until a Reset method clears
    /// them.
    /// </summary>
    public void StopClick()
    {
        swipping = false;
        if(currentAngle < -validationAngle)
        {
            validateLeft.Invoke();
        }
        else if(currentAngle > validationAngle)
        {
            validateRight.Invoke();
        }
        else
        {
            transform.localRotation = Quaternion.identity;
            comebackToNeutral.Invoke();
            isInsightDisplay = false;
            imgLeftChose.SetActive(false);
            imgRightChose.SetActive(false);
        }
    }
}
