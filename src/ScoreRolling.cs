/*
 * Shows an integer score in a UI Text, either at once or by counting up on a coroutine. showScore
 * sets the target, and the coroutine raises the shown value by a step after each wait until it
 * reaches the target. Only one count runs at a time; a call during a count only moves its target
 * and step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreRolling : MonoBehaviour
{
    public Text scoreTxt;
    private int _lastScore = 0;
    private int _targetScore = 0;

    public int targetScore => _targetScore;

    private Coroutine _curRoutine;
    private int _gapScore = 5;

    private WaitForSeconds gap = new WaitForSeconds(0.05f);

    public void showScore(int score, bool isAni, int gapScore = 5)
    {
        _targetScore = score;
        _gapScore = gapScore;
        // The count runs upward only, so a lower score is shown at once.
        if (isAni && gameObject.activeSelf && score >= _lastScore)
        {
            // A running count keeps its old wait but picks up the new target and step on its next
            // pass.
            if (_curRoutine == null)
            {
                // The wait shrinks as the gap grows: from 0 to 10 it is 0.005 seconds per step.
                gap = new WaitForSeconds(0.05f / (_targetScore - _lastScore));
                _curRoutine = StartCoroutine(scoreAnimation());
            }
        }
        else
        {
            if (_curRoutine != null)
                StopCoroutine(_curRoutine);

            _curRoutine = null;
            scoreTxt.text = score.ToString();
            _lastScore = score;
        }
    }

    /// <summary>
    /// Adds to the target, not the shown value, so additions during a count stack.
    /// </summary>
    public void addScore(int addition, bool isAni, int gapScore = 5)
    {
        showScore(_targetScore + addition, isAni, gapScore);
    }

    public void show()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the target at once, since a coroutine cannot run on an inactive object.
    /// </summary>
    public void hide()
    {
        if (_curRoutine != null)
            StopCoroutine(_curRoutine);

        _curRoutine = null;
        scoreTxt.text = _targetScore.ToString();
        _lastScore = _targetScore;
        gameObject.SetActive(false);
    }

    System.Collections.IEnumerator scoreAnimation()
    {
        while (_lastScore < _targetScore)
        {
            yield return gap;
            _lastScore += _gapScore;
            // Clamps overshoot: stepping by 5 from 8 toward 10 shows 10, not 13.
            if (_lastScore >= _targetScore)
            {
                _lastScore = _targetScore;
                scoreTxt.text = _lastScore.ToString();
                break;
            }

            scoreTxt.text = _lastScore.ToString();
        }

        _curRoutine = null;
    }
}
