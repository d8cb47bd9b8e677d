/*
 * Each physics step casts a ray 2.5 units down against layer 8, and a hit marks the player
 * grounded and clears the local jump count. With no ground below and a fall faster than 2 units
 * per second, it fires Jump, then SecondJump on the next such step. No more than two jumps happen
 * until ground is found again.
 */
using BaseGame;
using UnityEngine;

public class PathHoleCheck : MonoBehaviour
{
    public Player _player;
    int jumped = 0;
    int _pathLayerMask = 1 << 8;
    bool isFailed = false;
    void FixedUpdate()
    {

        RaycastHit yellowRaycastHit = new RaycastHit();
        if (Physics.Raycast(transform.position, Vector3.down, out yellowRaycastHit, 2.5f, _pathLayerMask))
        {

            _player.isGrounded = true;
            jumped = 0;
            _player.speed = _player.orgSpeed;
            isFailed = false;
        }
        else
        {
            if(isFailed)
            {
                return;
            }
            _player.isGrounded = false;
            if (_player._rBody.velocity.y <= -2f && jumped < 2)
            {
                if (jumped == 0)
                {
                    _player.Jump();
                }
                else
                {
                    _player.SecondJump();
                }
                jumped++;
            }
            _player.speed = _player.orgSpeed + .5f;
        }
    }
}
