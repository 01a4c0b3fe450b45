/*
 * Drives the display of one card through serialized events. InitInjectCard stores the card, and
 * the left and right answer methods then preview what answer 0 or 1 would do. The matching result
 * methods commit a side: a choice card first shows the chosen result and applies it on the next
 * commit, a contextual card goes straight to the next card, and a speed card shows its unread
 * answers one by one whichever side is picked. After a result has been applied, ResulApplied is
 * expected to be called, and it either shows the next speed answer or raises nextCard.
 * isResultDisplay is the shared state that separates the preview phase from the apply phase.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class StringEvent : UnityEvent<string> { }

[System.Serializable]
public class SpriteEvent : UnityEvent<Sprite> { }

[System.Serializable]
public class CardEvent : UnityEvent<Card> { }

[System.Serializable]
public class ResultEvent : UnityEvent<Result> { }

public class CardInjector : MonoBehaviour
{
    [Header("Dynamic")]
    [SerializeField] private Card cardToInject;
    [Header("Init Inject")]
    [SerializeField] private StringEvent cardDescription;
    [SerializeField] private SpriteEvent cardImage;
    [SerializeField] private StringEvent answerDescription;
    [SerializeField] private ResultEvent resultInsight;
    [SerializeField] private CardEvent speedCardResultInsight;
    [SerializeField] private UnityEvent hideInsight;
    [SerializeField] private StringEvent nextAnswerResultDescription;
    [SerializeField] private SpriteEvent nextAnswerResultImage;
    [SerializeField] private ResultEvent resultToApply;
    [Header("Next Card")]
    [SerializeField] private UnityEvent nextCard;

    /// <summary>
    /// True while a result is on screen. Previews are ignored then, and the next left or right
    /// commit applies the shown result instead of choosing again.
    /// </summary>
    private bool isResultDisplay = false;
    /// <summary>
    /// The answer whose result was last shown. ApplyResult reads it, so a choice or speed commit
    /// must have set it before a result is applied.
    /// </summary>
    private Answer currentAnswerSelected;
    public void InitInjectCard(Card card)
    {
        this.cardToInject = card;
        // The Answer objects live on the card, so the flags are cleared here and a card dealt
        // again starts with every answer unread.
        foreach(Answer a in this.cardToInject.answers)
        {
            a.read = false;
        }
        this.isResultDisplay = false;
        this.cardDescription.Invoke(this.cardToInject.description);
        this.cardImage.Invoke(this.cardToInject.img);
    }

    public void InjectLeftAnswer()
    {
        if (this.isResultDisplay) return;
        // Left always reads answers[0] and right reads answers[1], so a card with fewer than two
        // answers throws here.
        this.answerDescription.Invoke(this.cardToInject.answers[0].description);
        switch (this.cardToInject.Type)
        {
            case CardType.choice:
                this.resultInsight.Invoke(this.cardToInject.answers[0].result);
                break;
            case CardType.contextual:
                this.resultInsight.Invoke(this.cardToInject.answers[0].result);
                break;
            case CardType.speed:
                // Speed cards preview the whole card, so the insight combines the results of all
                // its answers rather than the chosen side.
                this.speedCardResultInsight.Invoke(this.cardToInject);
                break;
            default:
                break;
        }
    }

    public void InjectRightAnswer()
    {
        if (this.isResultDisplay) return;
        this.answerDescription.Invoke(this.cardToInject.answers[1].description);
        switch (this.cardToInject.Type)
        {
            case CardType.choice:
                this.resultInsight.Invoke(this.cardToInject.answers[1].result);
                break;
            case CardType.contextual:
                this.resultInsight.Invoke(this.cardToInject.answers[1].result);
                break;
            case CardType.speed:
                this.speedCardResultInsight.Invoke(this.cardToInject);
                break;
            default:
                break;
        }
    }

    public void HideInsight()
    {
        this.hideInsight.Invoke();
    }

    public void InjectLeftAnswerResult()
    {
        // A second commit while a result is shown applies that result instead of choosing a new
        // one.
        if (this.isResultDisplay)
        {
            this.ApplyResult();
            return;
        }
        switch (this.cardToInject.Type)
        {
            case CardType.choice:
                this.currentAnswerSelected = this.cardToInject.answers[0];
                this.currentAnswerSelected.read = true;
                this.isResultDisplay = true;
                this.nextAnswerResultDescription.Invoke(this.currentAnswerSelected.result.description);
                this.nextAnswerResultImage.Invoke(this.currentAnswerSelected.result.img);
                break;
            case CardType.contextual:
                // For a contextual card ApplyResult only raises nextCard, so its answers' results
                // are never sent to be applied.
                this.ApplyResult();
                break;
            case CardType.speed:
                // The side is ignored here: the next unread answer is shown, whichever key was
                // pressed.
                this.InjectNextSpeedAnswerResult();
                break;
            default:
                break;
        }
    }

    public void InjectRightAnswerResult()
    {
        if (this.isResultDisplay)
        {
            this.ApplyResult();
            return;
        }
        switch (this.cardToInject.Type)
        {
            case CardType.choice:
                this.currentAnswerSelected = this.cardToInject.answers[1];
                this.currentAnswerSelected.read = true;
                this.isResultDisplay = true;
                this.nextAnswerResultDescription.Invoke(this.currentAnswerSelected.result.description);
                this.nextAnswerResultImage.Invoke(this.currentAnswerSelected.result.img);
                break;
            case CardType.contextual:
                this.ApplyResult();
                break;
            case CardType.speed:
                this.InjectNextSpeedAnswerResult();
                break;
            default:
                break;
        }
    }

    private void InjectNextSpeedAnswerResult()
    {
        // Picks the first unread answer in list order. For example, with three answers where only
        // the first is read, the second is chosen.
        this.currentAnswerSelected = this.cardToInject.answers.Where(answer => !answer.read).FirstOrDefault();
        // The answer is shown only if it or its result has some text. Otherwise isResultDisplay
        // stays as it was and nothing is displayed.
        if(!string.IsNullOrEmpty(this.currentAnswerSelected.description) || !string.IsNullOrEmpty(this.currentAnswerSelected.result.description))
        {
            this.currentAnswerSelected.read = true;
            this.nextAnswerResultDescription.Invoke(this.currentAnswerSelected.result.description);
            this.nextAnswerResultImage.Invoke(this.currentAnswerSelected.result.img);
            this.isResultDisplay = true;
        }
        else
        {
            Debug.LogError("You shouldn't be here, call Jordan !");
        }
    }

    /// <summary>
    /// Choice and speed cards send the selected result out to be applied, while a contextual card
    /// moves straight on.
    /// </summary>
    private void ApplyResult()
    {
        switch (this.cardToInject.Type)
        {
            case CardType.choice:
                this.resultToApply.Invoke(this.currentAnswerSelected.result);
                break;
            case CardType.contextual:
                this.nextCard.Invoke();
                break;
            case CardType.speed:
                this.resultToApply.Invoke(this.currentAnswerSelected.result);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Called back once an applied result has been processed. A speed card with three answers goes:
    /// show the first, apply it, then this shows the second, and so on until no unread answer
    /// remains and the next card is requested.
    /// </summary>
    public void ResulApplied()
    {
        switch (this.cardToInject.Type)
        {
            case CardType.choice:
                this.isResultDisplay = false;
                this.nextCard.Invoke();
                break;
            case CardType.contextual:
                this.nextCard.Invoke();
                break;
            case CardType.speed:
                if (this.cardToInject.answers.Any(a => !a.read))
                {
                    InjectNextSpeedAnswerResult();
                }
                else
                {
                    this.isResultDisplay = false;
                    this.nextCard.Invoke();
                }
                break;
            default:
                break;
        }
    }
}
