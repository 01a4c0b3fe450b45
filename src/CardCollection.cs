using System.Collections.Generic;
using UnityEngine;
using System.Linq;
#if UNITY_EDITOR
using UnityEditor;
#endif

[CreateAssetMenu(fileName = "CardCollection", menuName = "ScriptableObjects/CardCollection", order = 1)]
public class CardCollection : ScriptableObject
{
    [Header("Data Brut")]
    public TextAsset csv;
    public List<Sprite> sprites;


    [Header("Data Game ")]
    public List<Card> cards;

    public void Load()
    {
        string[] lines = csv.text.TrimEnd('\r', '\n').Split(new char[] { '\n' });

        string[] organsTypes = lines[4].Split(new char[] { '\t' }); //organ types line 5a

        cards.Clear();


        string debug;
        for (int i = 0; i <= 4; i++)
        {
            string[] column = lines[i].Split(new char[]{ '\t' });
            debug  = $"line[{i}]\n";
            for (int j = 0; j < column.Count(); j++)
            {
                debug += $"column[{j}] = {column[j]}\n";
            }
            Debug.Log(debug);
        }

        for (int i = 5; i < lines.Count(); i++) // 6 - 1 per partire dalla 0
        {
            string[] column = lines[i].Split(new char[] { '\t' });

            List<Answer> answers = new List<Answer>();

            debug = "";
            string[] columnDebug = lines[i].Split(new char[] { '\t' });
            debug = $"line[{i}]\n";
            for (int j = 0; j < columnDebug.Count(); j++)
            {
                debug += $"columnDebug[{j}] = {columnDebug[j]}\n";
            }
            Debug.Log(debug);

            if (!string.IsNullOrEmpty(column[3]) || !string.IsNullOrEmpty(column[4]))
            {
                Status status = new Status(column[7], column[8]);

                List<Impact> impacts = new List<Impact>();
                for (int j = 9; j <= 13; j++)
                {
                    if (!string.IsNullOrEmpty(column[j]))
                    {
                        impacts.Add(new Impact(int.Parse(column[j]), organsTypes[j]));
                    }
                }

                Result result = new Result(column[4], sprites.FirstOrDefault(s => s.name.Equals(column[5])), int.Parse(column[6]), status, impacts);

                answers.Add(new Answer(column[3], result));
            }

            if (!string.IsNullOrEmpty(column[14]) || !string.IsNullOrEmpty(column[15]))
            {
                Status status = new Status(column[18], column[19]);

                List<Impact> impacts = new List<Impact>();
                for (int j = 20; j <= 24; j++)
                {
                    if (!string.IsNullOrEmpty(column[j]))
                    {
                        impacts.Add(new Impact(int.Parse(column[j]), organsTypes[j]));
                    }
                }

                Result result = new Result(column[15], sprites.FirstOrDefault(s => s.name.Equals(column[16])), int.Parse(column[17]), status, impacts);

                answers.Add(new Answer(column[14], result));
            }

            //controllo qui perchè ogni riga è un id diverso quindi le linee 36,51 potrebbero contenere risultati nulli
            if (column.Count() >= 36)
            {
                if (!string.IsNullOrEmpty(column[25]) || !string.IsNullOrEmpty(column[26]))
                {
                    Status status = new Status(column[29], column[30]);
                    List<Impact> impacts = new List<Impact>();
                    for (int j = 31; j <= 35; j++)
                    {
                        if (!string.IsNullOrEmpty(column[j]))
                        {
                            impacts.Add(new Impact(int.Parse(column[j]), organsTypes[j]));
                        }
                    }

                    Result result = new Result(column[26], sprites.FirstOrDefault(s => s.name.Equals(column[27])), int.Parse(column[28]), status, impacts);

                    answers.Add(new Answer(column[25], result));
                }
            }

            //controllo qui perchè ogni riga è un id diverso quindi le linee 36,51 potrebbero contenere risultati nulli
            if (column.Count() >= 47)
            {
                if (!string.IsNullOrEmpty(column[36]) || !string.IsNullOrEmpty(column[37]))
                {
                    Status status = new Status(column[40], column[41]);

                    List<Impact> impacts = new List<Impact>();
                    for (int j = 42; j <= 46; j++)
                    {
                        if (!string.IsNullOrEmpty(column[j]))
                        {
                            impacts.Add(new Impact(int.Parse(column[j]), organsTypes[j]));
                        }
                    }


                    Result result = new Result(column[37], sprites.FirstOrDefault(s => s.name.Equals(column[38])), int.Parse(column[39]), status, impacts);

                    answers.Add(new Answer(column[36], result));
                }
            }

            cards.Add(new Card(column[0], column[1], sprites.FirstOrDefault(s => s.name.Equals(column[2])), answers));

        }
    }

    public void CheckData()
    {
        for (int i = 0; i < cards.Count; i++)
        {
            for (int j = 0; j < cards[i].answers.Count; j++)
            {
                // if answer not exist but the result is *only exceptin
                if (string.IsNullOrEmpty(cards[i].answers[j].description) && string.IsNullOrEmpty(cards[i].answers[j].result.description))
                {
                    Debug.LogError($"[{cards[i].id}:answer[{j}]] --> answer/result description are empty");
                }

                if (cards[i].answers[j].result.img == null)
                {
                    Debug.LogError($"[{cards[i].id}:{cards[i].answers[j].description}] --> result has no img");
                }


                for (int k = 0; k < cards[i].answers[j].result.impacts.Count; k++)
                {
                    if (cards[i].answers[j].result.impacts[k].organ == Organ.none)
                    {
                        Debug.LogError($"[{cards[i].id}:answer[{j}]:result.impact[{k}]] --> impact is none");
                    }
                }
            }
        }
    }
}
