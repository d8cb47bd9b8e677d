/*
 * Passes an AI runner's physics contacts to its Player. Spring contacts launch it with a higher
 * jump force, and objects named FailTrigger start the respawn coroutine. Named rope and ladder
 * triggers switch animator flags, body physics and speed. When any contact ends, OnCollisionExit
 * restores the shared default jump force, so a spring boost lasts only for the jump it starts.
 */
using BaseGame;
using System;
using UnityEngine;

public class AiCollisionCheck : MonoBehaviour
{
    public Player _player;
    public Transform pointer;
    float orgAiSpeed = 2;
    public void OnCollisionEnter(Collision collision)
    {
        if(collision.transform.CompareTag("spring"))
        {
            // Set before Jump because Jump reads jumpForce for the new vertical velocity; 14
            // against the default of 6 gives a much higher launch.
            _player.jumpForce = 14;
            _player.Jump();
            return;
        }
        else
        {
            if (collision.transform.name.Contains("FailTrigger"))
            {
                // The coroutine is started on the Player rather than here, so deactivating this
                // body object does not stop it.
                _player.StartCoroutine(_player.ResetPlayerAtSafePlace());
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.name.Contains("FailTrigger"))
        {
            _player.StartCoroutine(_player.ResetPlayerAtSafePlace());
        }
        // The rope entry needs an exact name while the exit only needs the name to contain
        // ropeTriggerExit; each branch returns, so one trigger applies at most one of these state
        // changes.
        if (other.transform.name == "ropeTrigger")
        {
            Debug.Log("rope trigger..");
            _player._animator.SetBool("hanging", true);
            _player._animator.SetBool("idle", true);
            _player._animator.transform.localPosition = new Vector3(0, 0, 0);
            
            return;
        }

        if (other.transform.name.Contains("ropeTriggerExit"))
        {
            Debug.Log("rope trigger..Exit ");
            _player._animator.SetBool("hanging", false);
            _player._animator.transform.localPosition = new Vector3(0, -1, 0);
            
            return;
        }

        if (other.transform.name == "ladderTrigger")
        {
            Debug.Log("ladder trigger..");
            _player._animator.SetBool("climbing", true);
            // A kinematic body ignores gravity while climbing; ladderTriggerExit turns physics
            // back on.
            _player._rBody.isKinematic = true;
            _player._animator.transform.localPosition = new Vector3(0, -1, -0.5f);
            orgAiSpeed = _player.orgSpeed;
            _player.orgSpeed = 1f;
            _player.isClimbing = true;
            return;
        }

        if (other.transform.name == "ladderTriggerExit")
        {
            Debug.Log("ladder trigger exit..");
            _player._animator.SetBool("climbing", false);
            _player._rBody.isKinematic = false;
            // Exit sets a fixed speed of 1.5 instead of a saved one, and isClimbing stays true
            // until ladderTriggerExit2, which keeps Player from turning the body toward the path.
            _player.orgSpeed = 1.5f;
            return;
        }
        if (other.transform.name == "ladderTriggerExit2")
        {
            Debug.Log("ladder trigger exit2..");
            _player.isClimbing = false;
            return;
        }


    }

    private void OnCollisionExit(Collision collision)
    {
        _player.jumpForce = Player.orgJumpForce;
    }

    private void Update()
    {
        pointer.gameObject.SetActive(!GameManager.isPause && GameManager.gameActive);
        pointer.LookAt(Camera.main.transform);
    }

}
