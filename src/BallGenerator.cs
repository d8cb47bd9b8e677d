/*
 * Spawns a copy of ballRef at this object's position once at least five seconds of scaled game
 * time have built up, then starts counting from zero again.
 */
using BaseGame;
using UnityEngine;

public class BallGenerator : MonoBehaviour
{

    public GameObject ballRef;

    int interval = 5;
    float timeSpent = 0;
    void Start()
    {

    }

    private void Update()
    {
        timeSpent += Time.deltaTime;
        if (timeSpent >= interval)
        {
            timeSpent = 0;
            var ball = Instantiate(ballRef);
            ball.transform.position = transform.position;
        }
    }
}
