/*
 * Applies a chosen result to the organ displays and shows predicted impacts beforehand.
 * UpdateOrgan runs a coroutine that changes each affected organ's life in turn, then applies the
 * result's status, resets every scale and raises organsUpdated to signal completion. A
 * clairvoyance or blind status is kept here rather than on an organ. It shapes the previews that
 * SetInsight builds until the next result is applied.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class OrganEvent : UnityEvent<Organ> { }
public class OrganManager : MonoBehaviour
{
    [SerializeField] private List<OrganUI> organsUI;
    [SerializeField] private UnityEvent organsUpdated;
    [SerializeField] private UnityEvent endGame;

    /// <summary>
    /// Holds only clairvoyance, blind or none. Organ-specific statuses are stored on each OrganUI.
    /// </summary>
    private StatusType organManagerStatus;

    public void UpdateOrgan(Result result)
    {
        this.StartCoroutine(this.UpdateOrganCorout(result));
    }

    IEnumerator UpdateOrganCorout(Result result)
    {

        // A clairvoyance or blind effect lasts only until the next result starts to apply, so it
        // affects the previews shown between two results.
        if(this.organManagerStatus != StatusType.none)
        {
            this.organManagerStatus = StatusType.none;
        }

        foreach (Impact imp in result.impacts)
        {
            if (imp.organ != Organ.none)
            {
                // Each impact is animated in turn, with a 0.6 second real-time pause that ignores
                // time scale. First throws if no OrganUI has that organ type.
                this.organsUI.First(o => o.type == imp.organ).UpdateLife(imp.value);
                yield return new WaitForSecondsRealtime(0.6f);
                this.organsUI.First(o => o.type == imp.organ).ResetScale();
            }
        }


        if (result.status.organ != Organ.none && result.status.type != StatusType.none)
        {
            // Clairvoyance and blind change how insights are shown for every organ, so they are
            // stored here. Other statuses go to the named organ.
            if(result.status.type == StatusType.clairvoyance || result.status.type == StatusType.blind)
            {
                this.organManagerStatus = result.status.type;
            }
            else
            {
                this.organsUI.First(o => o.type == result.status.organ).ApplyStatus(result.status);
            }
            
            yield return new WaitForSecondsRealtime(0.6f);
        }

        foreach(OrganUI o in this.organsUI)
        {
            o.ResetScale();
        }

        // Raised only after all pauses have passed, so listeners see the final life values.
        organsUpdated.Invoke();
    }

    public void OrganDead(Organ organ)
    {
        this.endGame.Invoke();
    }

    public void HideInsight()
    {
        foreach(OrganUI organUI in this.organsUI)
        {
            organUI.HideInsight();
        }
    }

    public void SetInsightOrgan(Result result)
    {
        List<Result> results = new List<Result>();
        results.Add(result);

        this.SetInsight(results);
    }

    public void SetInsightOrgan(Card card)
    {
        List<Result> results = new List<Result>();
        foreach(Answer answer in card.answers)
        {
            results.Add(answer.result);
        }

        this.SetInsight(results);
    }

    private void SetInsight(List<Result> results)
    {
        // Sums the impacts per organ across all results. For example, two answers with heart -10
        // and heart +5 preview as heart -5.
        Dictionary<Organ, int> organsDamages = new Dictionary<Organ, int>();
        List<Organ> organsStatuses = new List<Organ>();

        foreach (Result result in results)
        {
            foreach(Impact imp in result.impacts)
            {
                if (organsDamages.ContainsKey(imp.organ))
                {
                    organsDamages[imp.organ] += imp.value;
                }

                else
                {
                    organsDamages.Add(imp.organ, imp.value);
                }
            }
        }

        foreach (Result result in results)
        {
            if (result.status.organ != Organ.none && result.status.type != StatusType.none)
            {
                organsStatuses.Add(result.status.organ);
            }
        }

        foreach (OrganUI organUi in this.organsUI)
        {
            // A predicted damage takes precedence over a predicted status, and organs with neither
            // have their insight hidden.
            if (organsDamages.ContainsKey(organUi.type))
            {
                organUi.SetInsightImpact(organsDamages[organUi.type], this.organManagerStatus);
            }

            else if (organsStatuses.Contains(organUi.type))
            {
                organUi.SetInsightStatus();
            }

            else
            {
                organUi.HideInsight();
            }
        }
    }
}
