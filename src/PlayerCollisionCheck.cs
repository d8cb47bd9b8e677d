/*
 * Turns the player body's trigger and collision contacts into effects on the linked Player. On
 * triggers, a human runner collects coins. Fail triggers and layer 11 hazards start the Player's
 * reset and deactivate the runner. Tutorial triggers clear help prompts and flags, and rope and
 * ladder triggers switch animation and physics states. On collisions, layer 11 obstacles lead to
 * the same reset, with barrels and spike balls first blowing apart a ragdoll copy. Springs raise
 * the jump force until OnCollisionExit restores Player.orgJumpForce.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BaseGame;
#region Enumerations
#endregion
public class PlayerCollisionCheck : MonoBehaviour
{
    #region Variables
    public Player _player;
    public Rigidbody rBody;
    float fallMultiplayer = 2.5f;
    float lowJumpMultiplayer = 2f;
    Vector3 lastSafePlace = Vector3.zero;
    #endregion
    #region In-Built Methods
    private void OnTriggerEnter(Collider other)
    {
        // While paused, no trigger has any effect here.
        if (GameManager.isPause)
        {
            return;
        }
        // Only a non-AI runner collects coins, and each coin adds 20 to the shared total, so 100
        // becomes 120.
        if (other.CompareTag("coin") && !_player.isAi)
        {
            Instantiate(GameManager.Instance.coinEffect).transform.position = other.transform.position;
            // The coin's collider sits on a child, so the parent is destroyed to remove the whole
            // pickup.
            Destroy(other.transform.parent.gameObject);
            UiHandler.Instance.StartCoroutine(UiHandler.Instance.CollectCoin());
            SoundManager.obj.PlaySource2Clip(0, 0f);
            GameManager.coinsCollected += 20;
            UiHandler.Instance.coinsTxt.text = GameManager.coinsCollected.ToString();
        }
        else if (!other.CompareTag("obstacle") || _player.isAi) {
            if (other.name.Contains("FailTrigger"))
            {
                Debug.Log(" when fall "+_player.playerActive.ToString());
                _player.StartCoroutine(_player.ResetPlayerAtSafePlace());
                _player.playerActive = false;
            }
            else if (other.CompareTag("savePoint"))
            {

                // Records the position of the latest save point touched.
                lastSafePlace = other.transform.position;
            }
            else if (other.gameObject.layer==11)
            {
                // A layer 11 trigger is a hazard. It sets the danger flag, zeroes speed and resets
                // the runner, and lasers also play a sound.
                _player._animator.SetBool("danger", true);

                _player.speed = 0;
                _player.StartCoroutine(_player.ResetPlayerAtSafePlace());
                _player.playerActive = false;
                if (other.transform.name.Contains("Laser"))
                {
                    SoundManager.obj.PlaySource2Clip(5, 0f);
                }
            }
        }
        // These checks run apart from the chain above, so one trigger can match several, and names
        // are matched by substring.
        if (other.gameObject.name.Contains("Help3Obj"))        {
            GameManager.Instance.helpShown = false;
            Debug.Log("stop tapping for help");
        }
        if (other.gameObject.name.Contains("HelpTap2")) {
            GameManager.Instance.helpShown = false;
            PlayerPrefsX.SetBool("help1", false);
            Debug.Log("stop tapping for help");
        }
        if (other.gameObject.name.Contains("HelpDoubleTap2")) {
            GameManager.Instance.helpShown = false;
            PlayerPrefsX.SetBool("help2", false);
            PlayerPrefsX.SetBool("help3", false);
            Debug.Log("start 2 double tapping help");
        }
        if (other.gameObject.name.Contains("HelpsFinished")) {
           
            PlayerPrefsX.SetBool("helpsFinished", true);
            Debug.Log("helps finished");
        }        if (other.transform.name == "ropeTrigger") {
            Debug.Log("rope trigger..");
            _player._animator.SetBool("hanging", true);
            _player._animator.transform.localPosition = new Vector3(0, 0, 0);

        }
        if (other.transform.name.Contains("ropeTriggerExit")) {
            Debug.Log("rope trigger..Exit ");
            _player._animator.SetBool("hanging", false);
            _player._animator.transform.localPosition = new Vector3(0, -1f, 0);
        }
        if (other.transform.name == "ladderTrigger") {
            Debug.Log("ladder trigger..");
            _player._animator.SetBool("climbing", true);
            // The body is kinematic while climbing, so gravity and collisions do not move it, and
            // orgSpeed drops from 2 to 1 for the climb.
            _player._rBody.isKinematic = true;
            _player._animator.transform.localPosition = new Vector3(0,-1f,-0.5f);
            _player.orgSpeed = 1;
            _player.isClimbing = true;

        }
        // Leaving the ladder restores physics and speed, but isClimbing stays true until
        // ladderTriggerExit2 is touched.
        if (other.transform.name == "ladderTriggerExit") {
            Debug.Log("ladder trigger exit..");
            _player._animator.SetBool("climbing", false);
            _player._rBody.isKinematic = false;
            _player.orgSpeed = 2;


        }

        if (other.transform.name == "ladderTriggerExit2") {

            Debug.Log("ladder trigger exit2..");
            
            _player.isClimbing = false;
        }



    }

    #endregion
    #region Class Methods
    /// <summary>
    /// Moves on one path point, at most to the last, and places the player on its first child, which
    /// it reaches at once and runs on from. Example: currentPoint 5 becomes 6, the player lands on
    /// pathObjects[6] and heads for pathObjects[7].
    /// </summary>
    public void PlaceAtSafePoint()
    {
        GetComponentInChildren<Animator>().SetBool("idle",true);
        
        // The index is clamped to the last one. With 10 points, currentPoint 9 stays 9 and the
        // runner is placed on the final point again.
        _player.currentPoint = Mathf.Min(_player.currentPoint + 1, _player._rHandler.pathObjects.Length - 1);
       
        
        _player.currentPathObject = _player._rHandler.pathObjects[_player.currentPoint].GetChild(0);
        _player.transform.position= _player._rHandler.pathObjects[_player.currentPoint].GetChild(0).position;
        transform.localPosition = Vector3.up * 1.5f;

        // Velocity is cleared so speed from the fall does not carry into the restart.
        GetComponent<Rigidbody>().velocity = Vector3.zero;
    }
    /// <summary>
    /// Waits one second, hides the ragdoll, re-enables the body, lets GroundCheck place it and
    /// advances a path point. The last two-second wait only delays the end of the coroutine.
    /// </summary>
    IEnumerator ResetPlayerAtSafePlace()
    {
        yield return new WaitForSeconds(1);
        _player._ragDolBody.SetActive(false);
        rBody.gameObject.SetActive(true);
        GetComponent<GroundCheck>().placeAtSafePlace();
        PlaceAtSafePoint();

        yield return new WaitForSeconds(2);
    }
    public void OnCollisionEnter(Collision collision)
    {
        // Collisions are ignored only when the game is neither active nor paused.
        if (!GameManager.gameActive && !GameManager.isPause)
        {
            return;
        }
        if (collision.gameObject.layer== 11)
        {
            // A set danger flag means a hit is already being handled, so repeat contacts during
            // the reset are dropped.
            if (_player._animator.GetBool("danger"))
            {
                return;
            }
            Debug.Log("--- player collides " + collision.transform.name);

            _player._animator.SetBool("danger", true);

            _player.speed = 0;

            // Name checks are case-sensitive, so "spike ball" never matches the "Spike" branch.
            if (collision.transform.name.Contains("Barrel"))
            {

                Instantiate(GameManager.Instance.blastEffect).transform.position = collision.transform.position;
                // The ragdoll is cloned under the same parent at the same position and shown. It
                // is pushed by an explosion centred 10 units above the barrel with radius 10 and
                // removed after one second, while the real body is hidden.
                GameObject tempRagDoll = Instantiate(_player._ragDolBody,_player._ragDolBody.transform.parent);
                tempRagDoll.transform.localPosition = _player._ragDolBody.transform.localPosition;
                tempRagDoll.SetActive(true);
                Destroy(tempRagDoll, 1);
                tempRagDoll.GetComponentInChildren<Rigidbody>().AddExplosionForce(rBody.mass * 20f, collision.transform.position + (Vector3.up * 10), 10f);
                rBody.gameObject.SetActive(false);
                Destroy(collision.gameObject);

                SoundManager.obj.PlaySource2Clip(3, 0f);
            }
            else if (collision.transform.name.Contains("Spike"))
            {

                _player.playerActive = false;
                Debug.Log("hits spike reset player..");
                SoundManager.obj.PlaySource2Clip(4, 0f);



            }
            else if (collision.transform.name.Contains("spike ball"))
            {

                GameObject tempRagDoll = Instantiate(_player._ragDolBody, _player._ragDolBody.transform.parent);
                tempRagDoll.transform.localPosition = _player._ragDolBody.transform.localPosition;
                tempRagDoll.SetActive(true);
                Destroy(tempRagDoll, 1);
                tempRagDoll.GetComponentInChildren<Rigidbody>().AddExplosionForce(rBody.mass * 20f, collision.transform.position + (Vector3.up * 10), 20f);
                rBody.gameObject.SetActive(false);
                // The ball loses its collider and rigidbody at once, so it stops acting on
                // anything, and the object itself is destroyed one second later.
                collision.collider.enabled = false;
                Destroy(collision.gameObject.GetComponent<Rigidbody>());
                Destroy(collision.gameObject, 1);

                SoundManager.obj.PlaySource2Clip(4, 0f);


            }

            // Every layer 11 hit, whatever its name, ends in this reset.
            _player.StartCoroutine(_player.ResetPlayerAtSafePlace());
            _player.playerActive = false;


        }
        


        else if (collision.transform.CompareTag("spring"))
        {
            // Uses the Spring component's jumpforce when one is present, otherwise 14.
            _player.jumpForce = collision.transform.GetComponent<Spring>() ? collision.transform.GetComponent<Spring>().jumpforce : 14;
            _player.PlayerJump();
        }


    }
    private void OnCollisionExit(Collision collision)
    {
        if (!GameManager.gameActive)
        {
            return;
        }
        
            // Any contact that ends while the game is active resets the jump force, which undoes a
            // spring boost.
            _player.jumpForce = Player.orgJumpForce;
        
    }
    #endregion
}
