/*
 * Moves a runner, human or AI, along the route's ordered path points. FixedUpdate steps the object
 * toward the first child of the current path object and turns the body toward it. On arrival it
 * moves on to the next point, or at the last point it sends the runner to the podium and, for the
 * human, ends the level. A forward ray halts movement at obstacles. Jumps set vertical velocity
 * directly, and the jump counter together with the grounded flag from the ground checks allows one
 * extra air jump.
 */
using BaseGame;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    public Rigidbody _rBody;
	public GameObject _ragDolBody;
	public Animator _animator;
    public float speed = 20;
    /// <summary>
    /// Layer 8 holds steps and ground; the AI ray combines all four masks, while the human ray uses
    /// only this one.
    /// </summary>
    int _stepLayerMask = 1 << 8;
    int _obstacleLayerMask = 1 << 10;
    int _dangerLayerMask = 1 << 11;
    int _obstacleOnlyLayerMask = 1 << 12;
    public bool isGrounded;
    public int jumps = 0;
    public bool playerActive = true;
    [Header("AI properties")]
    public bool isAi = true;
    [HideInInspector]
    public float jumpForce = 7;

    public int rank=-1;
    public TextMesh rankTxt;
    public SpriteRenderer rankBg;
    /// <summary>
    /// Static, so one default is shared by every runner; AiCollisionCheck resets jumpForce to it
    /// when a contact ends.
    /// </summary>
    public static int orgJumpForce = 6;

    [SerializeField]
    public Transform currentPathObject;
    public RouteHandler _rHandler;

    public int currentPoint = 0;
    Vector3 _direction;

    float fallMultiplayer = 2.2f;
    float lowJumpMultiplayer = 1.8f;
	public float orgSpeed;
    // Use this for initialization
    void Start()
    {
       

        _animator = _rBody.GetComponentInChildren<Animator>();
        _rHandler = GameManager.currentLevel._route;
        _animator.SetBool("idle", true);
        // Targets the first child of each path object, not the object itself; Start needs
        // currentPoint to be a valid index into pathObjects.
        currentPathObject = _rHandler.pathObjects[currentPoint].GetChild(0);
        CalcDirection();
        jumpForce = orgJumpForce;
		orgSpeed = speed;
        if (!isAi)
        {
            // rankBg is found by child name under the pointer of whichever check component sits on
            // the body.
            rankBg = _rBody.GetComponent<GroundCheck>().pointer.transform.Find("pointer (1)").GetComponent<SpriteRenderer>();
        }
        else
        {
            rankBg = _rBody.GetComponent<AiCollisionCheck>().pointer.transform.Find("pointer (1)").GetComponent<SpriteRenderer>();
        }
        if(!isAi)
        {
            _ragDolBody.gameObject.SetActive(false);
        }
    }
    float timeOnAir;
    bool inAir = false;
    public bool isClimbing;
    float dist;
    void FixedUpdate()
    {
        if(GameManager.isPause || !playerActive )
        {
            return;
        }
        if (SomeThingInFront())
        {
            // Only the human is pushed back 0.3 units along its facing when closer than 0.3 to a
            // step; dist is set only by the human ray.
            if(dist < .3f && !isAi)
            {

                Debug.Log("forrw " + _rBody.transform.forward);
                transform.position -= _rBody.transform.forward * .3f;
            }
            if (!isAi)
            {
                GameManager.Instance.HelpDisplayValidation();
            }
            _animator.SetBool("idle", true);
            return;
        }
        _animator.SetBool("idle", false);
        // Moves the transform directly rather than through physics; the direction is fixed for
        // each segment by CalcDirection.
        transform.position += _direction * speed * Time.deltaTime;

        if (!isClimbing)
        {
            var lookRot = Quaternion.LookRotation(_direction, Vector3.up);
            // The lerp factor is speed*5*deltaTime; at speed 20 with a 0.02 step it is 2, which
            // Lerp clamps to 1, so the rotation snaps at once.
            _rBody.rotation = Quaternion.Lerp(_rBody.rotation, lookRot, Time.deltaTime * (speed*5));

            Quaternion rot = _rBody.rotation;
            // Zeroing the x and z components leaves only turning about Y, so the body does not
            // tilt.
            rot.x = 0;
            rot.z = 0;
            _rBody.rotation = rot;
        }

        // Arrival is checked after moving. At the last index the runner stops and reports;
        // otherwise the next point's child becomes the target and the direction is recalculated
        // from the current position.
        if (Vector3.Distance(transform.position, currentPathObject.position) < .25f)
        {
            if (currentPoint == _rHandler.pathObjects.Length - 1)
            {
                Debug.Log(" path ended  currentPoint " + currentPoint + " length " + _rHandler.pathObjects.Length);
                speed = 0;
                _animator.SetBool("idle", true);
                GameManager.Instance.SetToPodium(transform);
                {
                    if (isAi == false && GameManager.gameActive)
                    {
                        // A rank above 1 fails the level, so rank 0 or 1, and also the initial -1,
                        // counts as completing it.
                        if(rank > 1)
                        {
                            GameManager.Instance.LevelFail();
							Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventTutorialComplete, new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterLevel, LevelSelectionHandler.currentLevel));
						}
                        else
                        {
                            GameManager.Instance.StartCoroutine(GameManager.Instance.LevelComplete());
							Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventTutorialBegin, new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterLevel, LevelSelectionHandler.currentLevel));
						}
                        playerActive = false;
                        GameManager.Instance.EndCameraAnimation();
                    }
                    else
                    {
                        // playerActive false makes FixedUpdate return early from now on.
                        playerActive = false;
                    }
                }
                return;
            }
            else
            {
                currentPoint++;
                currentPathObject = _rHandler.pathObjects[currentPoint].GetChild(0);
                CalcDirection();
            }
        }

        // With gravity at -9.81, a falling body gains about 11.8 extra units per second of
        // downward speed each second and a rising one about 7.8, which shortens the jump arc.
        if (_rBody.velocity.y < 0)
        {
            _rBody.velocity += Vector3.up * Physics.gravity.y * (fallMultiplayer - 1) * Time.deltaTime;
        }
        else if (_rBody.velocity.y > 0)
        {
            _rBody.velocity += Vector3.up * Physics.gravity.y * (lowJumpMultiplayer - 1) * Time.deltaTime;
        }

    }

    public void Jump()
    {
       
        _rBody.velocity = new Vector3(_rBody.velocity.x, jumpForce, _rBody.velocity.z);
        _animator.SetTrigger("jump");
    }

    public void SecondJump()
    {
        _rBody.velocity = new Vector3(_rBody.velocity.x, jumpForce, _rBody.velocity.z);
        var index = UnityEngine.Random.RandomRange(1, 5);
        Debug.LogError("jumpindex " + index);
        _animator.SetInteger("DoubleJumpIndex", UnityEngine.Random.RandomRange(1, 5));
		_animator.SetTrigger("doubleJump");
        
    }

    public void PlayerJump()
    {
        _rBody.velocity = new Vector3(_rBody.velocity.x, jumpForce, _rBody.velocity.z);
        Debug.Log("PlayerJump");
        // The count is raised 0.05 seconds later through Invoke, not at once; GroundCheck sets it
        // back to 0 whenever its ray still finds ground.
        Invoke("JumpsCount", 0.05f);
        if(!isAi)
        {
            GameManager.Instance.HelpFinish();
        }
    }
    void JumpsCount()
    {
        jumps++;
        Debug.Log("increase jumps " + jumps);
    }

    public void PlayerJumpCalculations()
    {
        if(isClimbing)
        {
            return;
        }
        if (!playerActive && _animator.GetBool("idle"))
        {
            playerActive = true;
        }
        // A tap gives a first jump when grounded and the double jump when jumps equals 1; any
        // other count in the air does nothing.
        if (isGrounded || jumps == 1)
        {
            if (jumps == 1)
            {
                // While the double jump popup is up, a second tap is ignored until Help2Obj has
                // been stored as doubleJumpCollider.
                if(HelpHandler.Instance.doubleJumpHelp)
                {
                    if(HelpHandler.Instance.doubleJumpCollider == null)
                    {
                        return;
                    }
                }
                if (Time.timeScale == 0)
                {
                    Time.timeScale = 1;
                    if (HelpHandler.Instance.doubleJumpCollider)
                    {
                        HelpHandler.Instance.doubleJumpCollider.SetActive(false);
                    }
                }
                Debug.Log("double jumps " + jumps);
                // Integer RandomRange excludes the upper bound, so the index runs from 1 to 3.
                var index = UnityEngine.Random.RandomRange(1, 4);
                Debug.LogError("jumpindex " + index);
                _animator.SetInteger("DoubleJumpIndex", index);
				_animator.SetTrigger("doubleJump");
                _animator.ResetTrigger("jump");
                SoundManager.obj.PlaySource2Clip(1, 0);
            }
            else
            {
                if (Time.timeScale == 0)
                {
                    Time.timeScale = 1;
                }
                _animator.SetTrigger("jump");
                SoundManager.obj.PlaySource3Clip(1, 0, " no char sound");
            }

                // Both branches end here, so first and double jumps share the velocity change and
                // the delayed count.
                PlayerJump();
            
        }


    }

    public void DoublejumpHelp()
    {
        Time.timeScale = 0;
    }

    void JumpCalculationsForAI()
    {
        // The integer range is 0 to 99, and only values 76 to 99 pass, which gives about a 24
        // percent chance on each blocked physics step.
        if (UnityEngine.Random.RandomRange(0, 100) > 75)
        {
            if (isAi && !inAir)
            {
                inAir = true;
                // inAir blocks further AI jumps for 0.2 seconds.
                Invoke("notInAir", .2f);
                Jump();
            }
        }
        else
        {
            _animator.SetBool("idle", true);
        }
    }

    public IEnumerator ResetPlayerAtSafePlace()
    {
        Debug.Log("ResetPlayerAtSafePlace");
        // After one second it re-enables the body, calls the placement method of whichever check
        // component the body has, and spawns an effect that is destroyed after two seconds.
        yield return new WaitForSeconds(1);
        _animator.SetBool("danger", false);
		if (_ragDolBody)
		{
			_ragDolBody.SetActive(false);
		}
		_rBody.gameObject.SetActive(true);
        if(_rBody.GetComponent<GroundCheck>())
		    _rBody.GetComponent<GroundCheck>().placeAtSafePlace();
        if(_rBody.GetComponent<PlayerCollisionCheck>())
		    _rBody.GetComponent<PlayerCollisionCheck>().PlaceAtSafePoint();
		var effect = Instantiate(GameManager.Instance.spawnEffect);
		effect.Play();
		effect.transform.position = _rBody.transform.position + Vector3.up * .3f;
		Destroy(effect.gameObject, 2);
		SoundManager.obj.PlaySource2Clip(2, 0);
		yield return new WaitForSeconds(2);
    }

    void notInAir()
    {
        inAir = false;
    }

    public void CalcDirection()
    {
        // Measured from the current position, not the previous point, so drift away from the path
        // is corrected at each new target.
        _direction = (currentPathObject.position - transform.position).normalized;
    }

    bool SomeThingInFront()
    {
        Ray _Ray = new Ray(_rBody.position, _rBody.transform.forward);
        RaycastHit rayCastHit = new RaycastHit();
        {
            if (isAi)
            {
                // AI rays see the step, obstacle, danger and obstacle-only layers within 0.6
                // units; any hit halts movement for that step and may lead to a random jump.
                if (Physics.Raycast(_Ray, out rayCastHit, .6f, _stepLayerMask | _obstacleLayerMask | _dangerLayerMask | _obstacleOnlyLayerMask))
                {
                    JumpCalculationsForAI();
                    return true;
                }
            }
            else
            {
                if (Physics.Raycast(_Ray, out rayCastHit, .6f, _stepLayerMask))
                {
                    dist = rayCastHit.distance;
					// The human ray checks the hit step by name: HelpObj opens the first double
					// jump popup, and Help2Obj stores the collider and sets jumps to 1 so that the
					// next tap counts as the double jump.
					if (rayCastHit.collider.name.Contains("HelpObj"))
					{
						Debug.Log("double jump help");
						if(HelpHandler.Instance)
							HelpHandler.Instance.DoubleJumpHelp();
					}
					else if (rayCastHit.collider.name.Contains("Help2Obj"))
					{
						Debug.Log("double jump.. second tap help");
                        HelpHandler.Instance.doubleJumpCollider = rayCastHit.collider.gameObject;
						jumps = 1;
						if (HelpHandler.Instance)
							HelpHandler.Instance.DoubleJumpHelp2();
					}
					return true;
                }
            }
        }
        return false;
    }


    public bool IsPlayerJumping()
    {
        return _animator.GetCurrentAnimatorStateInfo(0).IsName("jumpUp")
            || _animator.GetCurrentAnimatorStateInfo(0).IsName("DoubleJump");
    }

    public bool IsPlayerIdle()
    {
        return _animator.GetCurrentAnimatorStateInfo(0).IsName("idle");
    }
}
