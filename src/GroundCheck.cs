/*
 * Each physics step casts a short ray down from the body to decide whether the player is grounded.
 * While grounded, it records the player's position and path index as the last safe spot; while in
 * the air, it raises speed by 0.5. Hits on objects named FailTrigger or Body are skipped, which
 * leaves the previous grounded state unchanged.
 */
using BaseGame;
using System;
using UnityEngine;

public class GroundCheck : MonoBehaviour
{
    int _pathLayerMask = 1<<8;
    public Transform pointer;
    public Transform posObj;
    public Vector3 lastsafePos;
    public Player _player;
    int safePathPoint;
    void FixedUpdate()
    {
        pointer.LookAt(Camera.main.transform);
        pointer.gameObject.SetActive(!GameManager.isPause && GameManager.gameActive);
        if (GameManager.isPause || !_player.playerActive)
        {
            return;
        }
        RaycastHit yellowRaycastHit = new RaycastHit();

        // The cast has no layer mask, so any collider within half a unit below counts unless the
        // name checks that follow reject it.
        if (Physics.Raycast(transform.position, Vector3.down, out yellowRaycastHit, .5f))
        {

            if(yellowRaycastHit.collider.name.Contains("FailTrigger"))
            {
                return;
            }
            if (yellowRaycastHit.collider.name.Contains("Body"))
            {
                return;
            }
            _player.isGrounded = true;
            // Resetting jumps lets PlayerJumpCalculations treat the next tap as a first jump.
            _player.jumps = 0;
            _player.speed = _player.orgSpeed;
            lastsafePos = _player.transform.position;
            safePathPoint = _player.currentPoint;
        }

        else
        {
            _player.isGrounded = false;
            _player.speed = _player.orgSpeed + .5f;
        }
    }

    public void placeAtSafePlace()
    {
        _player.isGrounded = true;
        Debug.Log("placeAtSafePlace currPoint " + _player.currentPoint);
    }

}
