/*
 * One organ's life bar, status label and impact preview. UpdateLife scales an incoming change by
 * the current status multiplier, clamps life to 0..lifeMax, resizes and recolours the bar, plays a
 * sound and raises organDead at zero. ApplyStatus sets the multiplier and label, and the first
 * life update afterwards clears them. The insight methods switch between a plain marker, an exact
 * number and nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class OrganUI : MonoBehaviour
{
    [Header("Life Bar")]
    [SerializeField] private int lifeMax = 100;
    [SerializeField] private int life = 100;
    [SerializeField] public Organ type;
    [SerializeField] private Image lifeUI;

    [Header("Organ")]
    [SerializeField] private Transform imgOrgan;

    [Header("Status")]
    [SerializeField] private Text textStatus;

    [Header("Impact")]
    [SerializeField] private GameObject impactPoint;
    [SerializeField] private Text impactTxt;

    [Header("Color")]
    [SerializeField] private Color good;
    [SerializeField] private Color mid;
    [SerializeField] private Color bad;
    [SerializeField] private Color inversion;

    [Header("Sound")]
    [SerializeField] private AudioSource source;
    [SerializeField] private AudioClip damage;
    [SerializeField] private AudioClip heal;

    [Header("Dead")]
    [SerializeField] private OrganEvent organDead;

    /// <summary>
    /// Multiplier applied to life changes: 1 normal, 0.5 reduction, 0 immunity, 2 sensibility and
    /// -1 inversion.
    /// </summary>
    private float statusAlteration = 1;
    private StatusType currentStatusType;
    private float fullLifeYSize;

    // Start is called before the first frame update
    void Start()
    {
        // The bar's height at start is taken as the full-life height, and later heights are scaled
        // from it.
        fullLifeYSize = this.lifeUI.rectTransform.rect.height;
        this.life = this.lifeMax;
        this.lifeUI.color = good;
        this.statusAlteration = 1f;
        this.currentStatusType = StatusType.none;
    }

    public void SetInsightImpact(int val, StatusType organManagerStatus)
    {
        // Clairvoyance shows the exact predicted value, coloured good when zero or above. The
        // normal state shows only a marker, without the amount.
        if (organManagerStatus == StatusType.clairvoyance)
        {
            this.impactPoint.SetActive(false);
            this.impactTxt.gameObject.SetActive(true);
            this.impactTxt.text = val.ToString();
            this.impactTxt.color = val >= 0 ? this.good : this.bad;
        }
        else if (organManagerStatus == StatusType.blind)
        {
            this.HideInsight();
        }
        else
        {
            this.impactPoint.SetActive(true);
            this.impactTxt.gameObject.SetActive(false);
        }
    }

    public void SetInsightStatus()
    {
        this.impactPoint.SetActive(true);
        this.impactTxt.gameObject.SetActive(false);
    }

    public void HideInsight()
    {
        if(this.currentStatusType == StatusType.blind)
        {
            this.HideInsight();
        }
        else
        {
            this.impactPoint.SetActive(false);
            this.impactTxt.gameObject.SetActive(false);
        }
    }

    public void ResetScale()
    {
        this.imgOrgan.localScale = Vector3.one;
        this.textStatus.transform.localScale = Vector3.one;
    }

    public void ApplyStatus(Status status)
    {
        // The enlarged label is returned to normal size by ResetScale once the update coroutine
        // finishes.
        this.textStatus.transform.localScale = Vector3.one * 1.3f;

        switch (status.type)
        {
            case StatusType.reduction:
                this.textStatus.text = "+50%";
                this.textStatus.color = this.good;
                this.textStatus.gameObject.SetActive(true);
                this.statusAlteration = 0.5f;
                this.currentStatusType = StatusType.reduction;
                break;
            case StatusType.immunity:
                this.textStatus.text = "+100%";
                this.textStatus.color = this.good;
                this.textStatus.gameObject.SetActive(true);
                this.statusAlteration = 0;
                this.currentStatusType = StatusType.immunity;
                break;
            case StatusType.sensibility:
                this.textStatus.text = "-100%";
                this.textStatus.color = this.bad;
                this.textStatus.gameObject.SetActive(true);
                this.statusAlteration = 2;
                this.currentStatusType = StatusType.sensibility;
                break;
            case StatusType.inversion:
                this.textStatus.text = "SWITCH";
                this.textStatus.color = this.inversion;
                this.textStatus.gameObject.SetActive(true);
                this.statusAlteration = -1;
                this.currentStatusType = StatusType.inversion;
                break;
            default:
                break;
        }
    }

    public void ResetStatus()
    {
        this.textStatus.gameObject.SetActive(false);
        this.statusAlteration = 1;
    }

    public void UpdateLife(int val)
    {
        // A cast truncates toward zero. For -15 with reduction, -7.5 becomes -7. For -30,
        // sensibility gives -60 and inversion gives +30, which heals.
        int realAppliedValue = (int)(val * statusAlteration);
        // A change of zero counts as healing for the sound.
        this.source.PlayOneShot(realAppliedValue >= 0 ? this.heal : this.damage);
        this.imgOrgan.localScale = Vector3.one * 1.5f;
        this.life += realAppliedValue;
        Debug.Log(string.Format("UpdateLife [{0};{1}:{2}:{3}", name, type, val, (int)(val * statusAlteration)));

        if (this.life < 0) this.life = 0;
        if (this.life > this.lifeMax) this.life = this.lifeMax;

        // Integer percent of the full bar. Life 45 of 100 gives 45% height, and the mid colour
        // because 40 <= 45 < 60.
        int percentLife = this.life * 100 / this.lifeMax;
        this.lifeUI.rectTransform.sizeDelta = new Vector2(this.lifeUI.rectTransform.rect.width, fullLifeYSize * percentLife / 100 );
        if (this.life >= 60) this.lifeUI.color = this.good;
        else if (this.life < 60 && this.life >= 40) this.lifeUI.color = this.mid;
        else this.lifeUI.color = this.bad;

        // A status lasts for one life update only: it is cleared once it has altered a change.
        if(this.currentStatusType != StatusType.none)
        {
            this.ResetStatus();
        }

        // Because life is clamped at 0, this fires whenever an update leaves the organ at zero.
        if(this.life <= 0)
        {
            this.organDead.Invoke(this.type);
        }
    }
}
