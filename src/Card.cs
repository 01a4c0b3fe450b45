/*
 * The data model for a card. A card has a description, an image and a list of answers, and each
 * answer leads to a result with its own text, image, hour value, status and list of per-organ
 * impacts. Status and Impact turn organ and status names given as strings into enum values,
 * falling back to none. A card's kind is not stored but read from the first letter of its id.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Card
{
    public string id;
    public string description;
    public Sprite img;
    public List<Answer> answers = new List<Answer>();

    /// <summary>
    /// Copies the given answers into a fresh list, so later changes to the caller's list do not
    /// change this card, although the Answer objects themselves are shared. A null list throws in
    /// AddRange.
    /// </summary>
    public Card(string _id, string _descript, Sprite _img, List<Answer> _answers)
    {
        this.id = _id;
        this.description = _descript;
        this.img = _img;
        this.answers = new List<Answer>();
        this.answers.AddRange(_answers);
    }

    public CardType Type
    {
        get
        {
            // Only the first character of the id decides the kind: "s03" is a speed card, "i1" a
            // contextual card, and an id starting with any other character counts as choice. An
            // empty id throws here.
            switch (this.id[0])
            {
                case 'i':
                    return CardType.contextual;
                case 'c':
                    return CardType.choice;
                case 's':
                    return CardType.speed;
                default:
                    return CardType.choice;
            }
        }
    }

}

[System.Serializable]
public class Answer
{
    public string description;
    public Result result;
    /// <summary>
    /// Marks an answer whose result has been shown. CardInjector clears it when a card is injected
    /// and uses it to step through a speed card's answers in list order.
    /// </summary>
    public bool read;

    public Answer(string _descrip, Result _result)
    {
        this.description = _descrip;
        this.result = _result;
    }
}

[System.Serializable]
public class Result
{
    public string description;
    public Sprite img;
    public int hour;
    public Status status;
    public List<Impact> impacts;

    public Result(string _descrip, Sprite _sprite, int _hour, Status _status, List<Impact> _impacts)
    {
        this.description = _descrip;
        this.img = _sprite;
        this.hour = _hour;
        this.status = _status;
        this.impacts = new List<Impact>(_impacts);
    }
}

[System.Serializable]
public class Status
{
    public StatusType type;
    public Organ organ;

    public Status(string _type, string _organ)
    {
        // Matching is exact and case-sensitive, so any other text, null included, gives none, and
        // the organ below works the same way.
        if (_type == "clairvoyance") type = StatusType.clairvoyance;
        else if (_type == "reduction") type = StatusType.reduction;
        else if (_type == "immunity") type = StatusType.immunity;
        else if (_type == "sensibility") type = StatusType.sensibility;
        else if (_type == "inversion") type = StatusType.inversion;
        else if (_type == "blind") type = StatusType.blind;
        else type = StatusType.none;

        if (_organ == "stomach") organ = Organ.stomach;
        else if (_organ == "heart") organ = Organ.heart;
        else if (_organ == "liver") organ = Organ.liver;
        else if (_organ == "bones") organ = Organ.bones;
        else if (_organ == "brain") organ = Organ.brain;
        else organ = Organ.none;
    }
}

[System.Serializable]
public class Impact
{
    public int value;
    public Organ organ;

    public Impact(int _value, string _organ)
    {
        this.value = _value;

        if (_organ == "stomach") organ = Organ.stomach;
        else if (_organ == "heart") organ = Organ.heart;
        else if (_organ == "liver") organ = Organ.liver;
        else if (_organ == "bones") organ = Organ.bones;
        else if (_organ == "brain") organ = Organ.brain;
        else organ = Organ.none;
    }
}
