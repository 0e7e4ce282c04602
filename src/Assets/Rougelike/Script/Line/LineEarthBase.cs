/*
 * Defines ring-shaped ground that a runner stands on. A subclass supplies getCircum, which maps a
 * fractional vertex index and a height offset to a local point, and everything else is built from
 * it. makeLines fills the Vectrosity line's points between interMin and interMax and snaps points
 * outside that interval to its ends. lineUpdate then redraws the line and rebuilds the
 * EdgeCollider2D as a closed band 7 units inside and outside that arc. Awake sets the jump power,
 * the per-vertex angle and the line color, Start finds missing components and draws once, and
 * setting BaseR reruns makeLines.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Vectrosity;

public abstract class LineEarthBase : MonoBehaviour
{
    public enum CircleType
    {
        NORMAL = 0,
        TRAP,
        NOT_JUMP
    }

    public enum CollectState
    {
        STILL = 0,
        COLLECTED,
        DONT_COLLECT
    }

    public enum CameraMode
    {
        NONE = 0,
        FIX,
        CHASE,
        PANORAMA,
    }
    
    [Header("★カメラ設定------------------")]
    [SerializeField]
    private CameraMode m_cameraMode = CameraMode.CHASE;
    [SerializeField]
    private Vector2 cameraFixPos;
    [SerializeField]
    private float cameraScaleZ = 1.0f;

    [Header("★半径設定-------------------")]
    [SerializeField]
    protected float baseR = 50.0f;
    [SerializeField]
    protected float interMin;
    [SerializeField]
    protected float interMax;
    [SerializeField]
    private float gravity = 1.0f;
    [SerializeField]
    private float walkSpeed = 1.0f;
    [SerializeField]
    public int verTexMax = 3;
    
    [Header("★線ステータス---------------")]
    [SerializeField]
    protected CircleType _cType;
    [SerializeField]
    public PlayerUpdate.UNIT_COLOR unitColor;

    [Header("★その他---------------------")]
    [SerializeField]
    protected VectorObject2D vectorObject;
    [SerializeField]
    protected bool resetEdit;

    protected VectorLine _vectorLine;
    protected EdgeCollider2D lineCollider;
    
    protected float recter;
    /// <summary>
    /// Radius that getCircum uses in PolygonTable (baseR plus height), rewritten on every call.
    /// </summary>
    protected float interR;
    private CollectState collectState;

    /// <summary>
    /// AngleOneSide is the number of degrees one side spans; with verTexMax 3 it is 120. The line
    /// takes the unit's color with alpha forced to fully opaque.
    /// </summary>
    void Awake()
    {
        JumpPower     = 1.0f;
        AngleOneSide  = (360.0f / VertexMax);

        if (vectorObject == null)
        {
            vectorObject = transform.GetComponent<VectorObject2D>();
        }

        Color c = PlayerBody.getUnitColor(unitColor);
        c.a = 1.0f;
        vectorObject.vectorLine.SetColor(c);
    }

    void Start()
    {
        if (vectorObject == null)
        {
            vectorObject = transform.GetComponent<VectorObject2D>();
        }
        if (lineCollider == null)
        {
            lineCollider = transform.GetComponent<EdgeCollider2D>();
        }

        lineUpdate();
    }

    /// <summary>
    /// Returns a new array built from the drawn points, so changing it does not move the line.
    /// </summary>
    public Vector2[] Lines
    {
        get
        {
            return vectorObject.vectorLine.points2.ToArray();
        }
    }

    public bool RideOn
    {
        get;
        set;
    }
    public float JumpPower
    {
        get;
        set;
    }
    public float Gravity
    {
        get { return gravity; }
        set { gravity = value; }
    }
    public float WalkSpeed
    {
        get { return walkSpeed; }
        set { walkSpeed = value; }
    }
    public int VertexMax
    {
        get { return verTexMax; }
    }
    public float AngleOneSide
    {
        get;
        set;
    }
    public CircleType cType
    {
        get { return _cType; }
        set { _cType = value; }
    }
    public CameraMode cameraMode
    {
        get { return m_cameraMode; }
        set { m_cameraMode = value; }
    }
    public Vector2 CameraFixPos
    {
        // Multiplied by the x component of lossyScale, so uniform scaling of the object moves the
        // fixed camera point with it; a non-uniform scale still uses x for both axes.
        get { return cameraFixPos * transform.lossyScale.x; }
    }
    public float CameraScaleZ
    {
        get { return cameraScaleZ; }
        set { cameraScaleZ = value; }
    }

    public PlayerUpdate RidingPlayer
    {
        get;
        set;
    }

    public float getLineInter(int st, int en)
    {
        return getLineInter(st, en, 0);
    }
    /// <summary>
    /// Straight-line length between two vertex positions at a height offset. For a triangle with
    /// baseR 50 at height 0, the edge from 0 to 1 is 2·50·sin(60°) ≈ 86.6.
    /// </summary>
    public float getLineInter(int st, int en, float height)
    {
        return Vector2.Distance(getCircum(st, height), getCircum(en, height));
    }

    /// <summary>
    /// Point at position p along the polygon outline. p is wrapped once into [0, verTexMax), the
    /// integer part picks the edge, and the fraction lerps between that edge's two corners. For
    /// example, p = 1.25 lies a quarter of the way from corner 1 to corner 2, and p = -0.5 with
    /// three vertices becomes 2.5. Only one wrap is applied, so p must be within one lap of the
    /// range.
    /// </summary>
    public Vector2 getLineRect(float p)
    {
        if (p < 0)
        {
            p += verTexMax;
        }
        else if (p >= verTexMax)
        {
            p -= verTexMax;
        }

        return Vector2.Lerp(getCircum((int)p), getCircum((int)p + 1), p - (int)p);
    }

    public Vector2 getCircum(int i)
    {
        return getCircum(i, 0);
    }
    
    public abstract Vector2 getCircum(float i, float height);

    /// <summary>
    /// Traces the inner edge (height -7) from interMin through each whole vertex up to interMax,
    /// then the outer edge (height +7) back down to interMin. It repeats the first point to close
    /// the outline. Fractional interval ends go straight to getCircum, so the band ends exactly at
    /// them.
    /// </summary>
    Vector2[] makeLineCollider()
    {
         float less = 7.0f;

        List<Vector2> listBuf = new List<Vector2>();
        listBuf.Add(getCircum(interMin, -less));
        for (int i = (int)interMin + 1; i < (int)interMax + 1; ++i)
        {
            listBuf.Add(getCircum(i, -less));
        }
        listBuf.Add(getCircum(interMax, -less));

        listBuf.Add(getCircum(interMax, less));
        for (int i = (int)interMax; i > (int)interMin; --i)
        {
            listBuf.Add(getCircum(i, less));
        }
        listBuf.Add(getCircum(interMin, less));
        listBuf.Add(getCircum(interMin, -less));

        return listBuf.ToArray();
    }

    /// <summary>
    /// Runs in the editor whenever a serialized value changes, so the line and collider follow
    /// inspector edits.
    /// </summary>
    void OnValidate()
    {
        makeLines();
    }

    /// <summary>
    /// Points with an index above interMax snap to the interval's end, points at or below interMin
    /// snap to its start, and the rest sit on polygon corners. With interMin 0.5 and interMax 2,
    /// point 0 goes to position 0.5, points 1 and 2 go to corners 1 and 2, and point 3 goes to
    /// position 2.
    /// </summary>
    public virtual void makeLines()
    {
        for (int i = 0; i < vectorLine.points2.Count; ++i)
        {
            if ((int)interMax < i)
            {
                vectorLine.points2[i] = getLineRect(IntervalMax);
            }
            else if ((int)interMin >= i)
            {
                vectorLine.points2[i] = getLineRect(IntervalMin);
            }
            else
            {
                vectorLine.points2[i] = getCircum(i);
            }
        }

        lineUpdate();
    }

    /// <summary>
    /// Drawing waits until a main camera exists. The collider is rebuilt on its own whenever one is
    /// attached.
    /// </summary>
    private void lineUpdate()
    {
        if (vectorObject != null && vectorLine != null && Camera.main != null)
        {
            vectorLine.Draw();
        }

        if (lineCollider != null)
        {
            lineCollider.points = makeLineCollider();
        }
    }

    /// <summary>
    /// Restores a full-lap interval, radius 50 and the per-side angle, and fetches the components
    /// again. It clears resetEdit so the reset happens once per inspector toggle.
    /// </summary>
    protected void resetCircle()
    {
        interMin     = 0;
        interMax     = VertexMax;
        baseR        = 50;
        AngleOneSide = (360.0f / VertexMax);

        vectorObject = transform.GetComponent<VectorObject2D>();
        lineCollider = transform.gameObject.GetComponent<EdgeCollider2D>();

        resetEdit = false;
    }

    public VectorObject2D VectorObject
    {
        get { return vectorObject; }
    }
    /// <summary>
    /// Null when no VectorObject2D is assigned.
    /// </summary>
    public VectorLine vectorLine
    {
        get
        {
            if (vectorObject == null)
            {
                return null;
            }
            return VectorObject.vectorLine;
        }
    }

    public EdgeCollider2D coll
    {
        get
        {
            return lineCollider;
        }
    }

    public float IntervalMax
    {
        get { return interMax; }
        set { interMax = value; }
    }
    public float IntervalMin
    {
        get { return interMin; }
        set { interMin = value; }
    }

    public float BaseR
    {
        get
        {
            return baseR;
        }

        // Setting the radius rebuilds the points and collider at once; writing baseR directly does
        // not.
        set
        {
            baseR = value;
            makeLines();
        }
    }
    
    /// <summary>
    /// Stores the raw position; CameraFixPos applies the scale when it is read.
    /// </summary>
    public void setCameraPos(Vector2 v)
    {
        cameraFixPos = v;
    }
}
