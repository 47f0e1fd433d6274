/*
 * Lets the player draw one stroke at a time with the mouse or touch, and turns each finished
 * stroke into a falling physics body. Update starts the draw coroutine on a fresh press. The
 * coroutine adds points to a LineRenderer while the button is held, and each point uses up one
 * unit of the shared IsLevelCompleted.LineLimit. On release it builds a polygon collider and a
 * Rigidbody2D for the stroke. The first finished stroke also sets MissionManagement.DropCubes and
 * starts the one-second countdown in Timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Threading;

using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DrawLine2D : MonoBehaviour
{
    public GameObject Pencil;
    public GameObject[] TutorialStuff;
    public bool usePhysics = true;
    /// <summary>
    /// Height of the collider strip built under each stroke, in world units.
    /// </summary>
    public float colliderThickness = .1f;
    /// <summary>
    /// Smallest distance, in world units, between two stored points of a stroke.
    /// </summary>
    public float vertexPrecision = .01f;
    public Shader shader;
    public Color color;
    /// <summary>
    /// Static, so it is not reset by loading a scene; Awake sets it back to true for each new
    /// scene.
    /// </summary>
    public static bool CanDraw = true;
    public Text TimeText;
    int timeLeft = 10;
    /// <summary>
    /// lastVertex is Vector3.zero at the start of every stroke, and draw reads that to mean no
    /// point has been stored yet.
    /// </summary>
    Vector3 newVertex = Vector3.zero, lastVertex = Vector3.zero;

    /// <summary>
    /// Stays true while a stroke is being drawn, so holding the button does not start a second
    /// coroutine.
    /// </summary>
    private bool FirstPress;
    void Awake()
    {
        timeLeft = 10;
        CanDraw = true;
    }
    /// <summary>
    /// Counts down once per second by rescheduling itself until the level is completed or time runs
    /// out. From 10, the text first appears on the seventh call showing "3". When it reaches 0,
    /// GameOver is set and the display is hidden. The call that follows takes the else branch.
    /// </summary>
    void Timer()
    {
        
        if (!IsLevelCompleted.LevelCompleted&& timeLeft>0)
        {
           
            timeLeft--;
            if (timeLeft < 4 && timeLeft >= 0)
            {
                TimeText.gameObject.transform.parent.gameObject.SetActive(true);
                TimeText.text = "" + timeLeft;
                if (timeLeft == 0)
                {
                    IsLevelCompleted.GameOver = true;
                    TimeText.transform.parent.gameObject.SetActive(false);
                }
            }
            Invoke("Timer", 1);
        }
        else
        {
            TimeText.transform.parent.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The UI check keeps a tap on a button from starting a stroke.
        if (Input.GetMouseButton(0) && FirstPress == false && EventSystem.current.IsPointerOverGameObject() == false&& CanDraw)
        {
            // On level 1 the first stroke hides the two tutorial objects.
            if (PlayerPrefs.GetInt("LevelNo",1) == 1)
            {
                TutorialStuff[0].SetActive(false);
                TutorialStuff[1].SetActive(false);
            }
            FirstPress = true;
            StartCoroutine(draw());
        }
    }

    IEnumerator draw()
    {
        Pencil.gameObject.SetActive(true);
        // create line renderer component and set its property
        LineRenderer line = new GameObject().AddComponent<LineRenderer>();
        line.transform.SetParent(transform);
        line.startWidth = 0.08f;
        line.endWidth = 0.08f;
        line.material = new Material(shader);
        line.material.color = color;
        List<Vector3> posiciones = new List<Vector3>();



        // Runs once per frame while the button is held, because of the WaitForEndOfFrame yield at
        // the end of the loop body.
        while (Input.GetMouseButton(0))
        {
            if (CanDraw)
            {
                // The pencil sits one unit in front of the camera and the line vertex two units in
                // front, so both are in front of the camera plane.
                Pencil.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition) + Vector3.forward;
                newVertex = Camera.main.ScreenToWorldPoint(Input.mousePosition) + Vector3.forward * 2;
                // The linecast from the previous point keeps the stroke from being drawn through
                // an existing collider.
                RaycastHit2D hit = Physics2D.Linecast(lastVertex, newVertex);
                if (Vector3.Distance(lastVertex, newVertex) >= vertexPrecision)
                {
                  
                    // The check on lastVertex lets the first point of a stroke be placed even when
                    // the linecast hits something.
                    if (hit.collider == null || lastVertex == Vector3.zero)
                    {
                        // Once LineLimit reaches 0 no more points are added, although the loop
                        // keeps running until the button is released.
                        if (IsLevelCompleted.LineLimit > 0)
                        {
                            Pencil.GetComponent<Animation>().Play();
                            posiciones.Add(newVertex);
                            line.positionCount = posiciones.Count;
                            line.SetPositions(posiciones.ToArray());
                            lastVertex = newVertex;
                            IsLevelCompleted.LineLimit--;
                        
                        }
                    }
                }
            }
            yield return new WaitForEndOfFrame();
        }

        // From here on the stored positions are read as local to the line's own object rather than
        // as world positions.
        line.useWorldSpace = false;

        if (usePhysics)
        {
            // add the collider
            List<Vector2> edges = new List<Vector2>();
            for (int point_index = 0; point_index < posiciones.Count; point_index++)
            {
                edges.Add(new Vector2(posiciones[point_index].x, posiciones[point_index].y));
            }
            int edgeCount = edges.Count;
            // Goes back over the points in reverse, each raised by colliderThickness, which closes
            // the outline into a thin strip. Index 0 is skipped. For points p0, p1, p2 the outline
            // is p0, p1, p2, p2+t, p1+t.
            for (int i = edgeCount - 1; i > 0; i--)
            {
                edges.Add(new Vector2(posiciones[i].x, posiciones[i].y
                    + colliderThickness));
            }
            PolygonCollider2D polygonCollider = line.gameObject.AddComponent<PolygonCollider2D>();
            polygonCollider.points = edges.ToArray();
            // The Rigidbody2D makes the finished stroke fall and collide like the other bodies in
            // the scene.
            polygonCollider.gameObject.AddComponent<Rigidbody2D>();
        }

        Pencil.gameObject.SetActive(false);
        FirstPress = false;
        lastVertex = Vector3.zero;
        newVertex = Vector3.zero ;
        // Only the first stroke of a level gets past this check, so the countdown starts only
        // once.
        if (MissionManagement.DropCubes == false)
        {
            Invoke("Timer", 1);
            MissionManagement.DropCubes = true;
        }

    }
}
