/*
 * Shows an addition question with shuffled answer buttons and runs the assigned ParentalGateAction
 * when the right answer is picked. SetGateAction must run first, since it builds the question and
 * the answer list that AnswerQuestion reads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ParentalGate : MonoBehaviour
{
    public int minAnswer = 5;
    public int maxAnswer = 20;
    public Text[] AnswersText;
    public Text QuestionText;

    private int answer;
    private List<int> answers;
    private ParentalGateAction gateAction;

    public void SetGateAction(ParentalGateAction action)
    {
        gateAction = action;
        GenerateQuestion();
    }

    public void AnswerQuestion(int answerID)
    {
        // answerID is a button index into the shuffled list. A wrong pick plays the low click and
        // replaces the question.
        if (answer == answers[answerID])
        {
            MonoSingleton<GameSettings>.Instance.PlayUIClick();
            gateAction.PerformAction();
        }
        else
        {
            MonoSingleton<GameSettings>.Instance.PlayUIClickLow();
            GenerateQuestion();
        }
    }

    void GenerateQuestion()
    {
        answer = UnityEngine.Random.Range(minAnswer, maxAnswer + 1);

        // rnd1 is drawn from 1 to answer-1, so both addends are positive: answer 12 might give "7
        // + 5 = ?".
        int rnd1 = UnityEngine.Random.Range(1, answer);
        int rnd2 = answer - rnd1;

        QuestionText.text = rnd1 + " + " + rnd2 + " = ?";

        answers = new List<int>();
        answers.Add(answer);

        for (int i = 0; i < AnswersText.Length - 1; i++)
        {
            int r;
            while (true)
            {
                // Decoys are distinct values from minAnswer to maxAnswer-1, since integer
                // Random.Range excludes its upper bound.
                r = UnityEngine.Random.Range(minAnswer, maxAnswer);

                if (!answers.Contains(r))
                {
                    answers.Add(r);
                    break;
                }
            }
        }

        ShuffleAnswers(ref answers);

        for (int i = 0; i < AnswersText.Length; i++)
        {
            AnswersText[i].text = answers[i].ToString();
        }

    }
    /// <summary>
    /// Fisher–Yates shuffle in place, which moves the correct answer to a random button.
    /// </summary>
    void ShuffleAnswers(ref List<int> answers)
    {
        int n = answers.Count;
        while (n > 1)
        {
            n--;
            int k = UnityEngine.Random.Range(0, n + 1);
            int val = answers[k];
            answers[k] = answers[n];
            answers[n] = val;
        }
    }
}
