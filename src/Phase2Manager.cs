/*
 * Keeps the phase score, starting from GameManager's saved score. addScore multiplies points by
 * the lap number, so 20 points on lap 3 adds 60 and the sub text reads "20 x 3". Both methods
 * rewrite the main score text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Phase2Manager : MonoBehaviour
{
    public int score;
    public GameObject scoreText;
    public GameObject subScoreText;
    // Start is called before the first frame update
    void Start()
    {
        setScore(GameManager.Instance.score);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void addScore(int points)
    {
        score += points * GameManager.Instance.lap;
        scoreText.GetComponent<Text>().text = score.ToString();
        subScoreText.GetComponent<Text>().text = points.ToString() + " x " + GameManager.Instance.lap.ToString();
    }
    public void setScore(int value)
    {
        score = value;
        scoreText.GetComponent<Text>().text = score.ToString();
    }
}
