using UnityEngine;
using BaseGame;
#region Enumerations
#endregion
/// <summary>
/// Minimal route follower. It walks toward each path point, jumps on click unless it is an AI runner
/// and stops at the last point.
/// </summary>
public class TestPlayer : MonoBehaviour
{
    #region Variables
    [SerializeField] Transform currentPathObject;
    [SerializeField] private RouteHandler _rHandler;
    private int currentPoint = 0;
    private Vector3 _direction;
    private float speed=1;
    public bool isAi;
    public Rigidbody _rigidBody;
    private bool clicked;
    
    #endregion
    #region In-Built Methods
    private void Start()
    {
        currentPathObject = _rHandler.pathObjects[currentPoint].GetChild(0);
        CalcDirection();

    }

    // A click is read in the frame it happens and kept for the next physics step. AI runners don't
    // jump on the player's click.
    private void Update()
    {
        if (!isAi && Input.GetMouseButtonDown(0))
        {
            clicked = true;
        }
    }

    private void FixedUpdate()
    {
        // Moves the transform along its right axis each step, separately from the rigidbody
        // velocity.
        transform.position += transform.right * (speed * Time.deltaTime);

        _rigidBody.rotation = Quaternion.Lerp(_rigidBody.rotation, Quaternion.LookRotation(_direction, Vector3.up), Time.deltaTime * (speed*5));

        Quaternion _tempRotaion = _rigidBody.rotation;
        // Only y and w are kept, leaving rotation about the vertical axis.
        _tempRotaion.x = 0;
        _tempRotaion.z = 0;
        _rigidBody.rotation = _tempRotaion;

        if (clicked)
        {
            clicked = false;
            _rigidBody.velocity = Vector3.up * 7;
        }
        if (Vector3.Distance(transform.position, currentPathObject.position) < .2f)
        {
            // At the final point only the non-AI runner triggers level completion and the win
            // animation.
            if (currentPoint == _rHandler.pathObjects.Length-1)
            {                
                speed = 0; 
                GetComponentInChildren<Animator>().SetBool("idle", true);

                if (!isAi)
                {
                    GameManager.Instance.StartCoroutine(GameManager.Instance.LevelComplete());
                    GetComponentInChildren<Animator>().SetBool("win", true);
                }
                
                return;
            }
            currentPoint++;
            currentPathObject = _rHandler.pathObjects[currentPoint].GetChild(0);
            CalcDirection();
            // Velocity is cleared at every reached point, which cuts short any jump in progress.
            _rigidBody.velocity = Vector3.zero;


        }

    }

    #endregion
    #region Class Methods
    private void CalcDirection()
    {
        _direction = (currentPathObject.position - transform.position).normalized;

    }
    #endregion
}
