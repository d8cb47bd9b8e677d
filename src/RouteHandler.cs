/*
 * Reveals route pieces ahead of the runner. When the current level enables path animation, Start
 * collapses the second child of each path point from index 2 on, depending on pathType. It either
 * flattens z or y to 0.2 or shrinks all axes to zero. Each frame, Update snaps the piece after the
 * runner's current point to full size orgScale and grows the one after that toward it at speed per
 * second. The route therefore builds as Player.currentPoint advances.
 */
using UnityEngine;
using BaseGame;

#region Enumerations
#endregion
public class RouteHandler : MonoBehaviour
{
    #region Variables
    public Transform[] pathObjects;
    public Player _player;
    private float orgScale=0.79f;
    private bool pathAnimationEnabled;
    private float speed=3.5f;
    public pathAnimType pathType;
    #endregion
    #region In-Built Methods
    void Start()
    {
        // Objects on layer 9 stop colliding with each other. This is a physics-wide setting that
        // outlasts this component.
        Physics.IgnoreLayerCollision(9, 9);
        // The inspector value is replaced by GameManager's player.
        _player = GameManager.Instance._player;
        pathAnimationEnabled = GameManager.currentLevel.pathAnimationType;


        if (pathAnimationEnabled)
        {
            if (pathType == pathAnimType.type1)
            {
                // The loops start at index 2, so the first two path pieces keep their size.
                for (int i = 2; i < pathObjects.Length; i++)
                {
                    pathObjects[i].GetChild(1).localScale = new Vector3(orgScale, orgScale, 0.2f);
                }
            }
            else if (pathType == pathAnimType.type2)
            {
                for (int i = 2; i < pathObjects.Length; i++)
                {
                    pathObjects[i].GetChild(1).localScale =new Vector3(0f,0f,0f);
                }
            }
            else if (pathType == pathAnimType.type3)
            {
                for (int i = 2; i < pathObjects.Length; i++)
                {
                    pathObjects[i].GetChild(1).localScale = new Vector3(orgScale,0.2f, orgScale);
                }
            }
        }
       
    }
	



    void Update()
    {
        if (pathAnimationEnabled)
        {
            // Stops when the piece two ahead would be past the end. With 10 points, nothing
            // happens here from currentPoint 8 on.
            if (_player.currentPoint + 2 >= pathObjects.Length)
            {
                return;
            }
            
            if (pathType == pathAnimType.type1)
            {
                if (pathObjects[_player.currentPoint + 1].GetChild(1))
                {
                    // The piece just ahead is forced to full size in case it had not finished
                    // growing.
                    pathObjects[_player.currentPoint + 1].GetChild(1).localScale = Vector3.one * orgScale;
                }

                 pathObjects[_player.currentPoint+ 2].GetChild(1).localScale += Vector3.forward * Time.deltaTime * speed;
                 // Only z grows, clamped to orgScale. Starting from 0.2 at speed 3.5, it reaches
                 // 0.79 in about 0.17 seconds.
                 pathObjects[_player.currentPoint + 2].GetChild(1).localScale = new Vector3(orgScale,orgScale, Mathf.Clamp(pathObjects[_player.currentPoint + 2].GetChild(1).localScale.z,0f,orgScale));
            }
            else if (pathType == pathAnimType.type2)
            {
                if (pathObjects[_player.currentPoint + 1].GetChild(1))
                {
                    pathObjects[_player.currentPoint + 1].GetChild(1).localScale = Vector3.one * orgScale;
                }

                pathObjects[_player.currentPoint + 2].GetChild(1).localScale += Vector3.one * Time.deltaTime * speed;
                // All three axes grow from zero and are clamped one by one, reaching 0.79 in about
                // 0.23 seconds.
                pathObjects[_player.currentPoint + 2].GetChild(1).localScale =new Vector3(Mathf.Clamp(pathObjects[_player.currentPoint + 2].GetChild(1).localScale.x,0f, orgScale), Mathf.Clamp(pathObjects[_player.currentPoint + 2].GetChild(1).localScale.y, 0f, orgScale), Mathf.Clamp(pathObjects[_player.currentPoint + 2].GetChild(1).localScale.z, 0f, orgScale));
            }
            else if (pathType == pathAnimType.type3)
            {
                if (pathObjects[_player.currentPoint + 1].GetChild(1))
                {
                    pathObjects[_player.currentPoint + 1].GetChild(1).localScale = Vector3.one * orgScale;
                }

                pathObjects[_player.currentPoint + 2].GetChild(1).localScale += Vector3.one * Time.deltaTime * speed;
                // Only y grows, and x and z stay pinned at orgScale.
                pathObjects[_player.currentPoint + 2].GetChild(1).localScale = new Vector3(orgScale, Mathf.Clamp(pathObjects[_player.currentPoint + 2].GetChild(1).localScale.y, 0f, orgScale), orgScale);
            }
        }
        
    }
    #endregion
    #region Class Methods
    #endregion
    /// <summary>
    /// Selects which axes Start collapses and Update regrows.
    /// </summary>
    public enum pathAnimType
    {
        type1,
        type2,
        type3
    }
}
