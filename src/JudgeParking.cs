/*
 * Runs one parking level frame by frame: it counts down the clock, drains three star sliders in
 * turn, tests whether the bus lies inside a rotated parking rectangle, shows a fill-percentage bar
 * or a warning icon, and ends the level with a star count once the bus is fully parked and
 * stopped. Start must run first, because it fetches the UI references, reads the level's time
 * limits from BPConstant and forces the grid counts to be odd. Update reads the bus from
 * CarControleScript.cachedBus and cachedBusArea. PopGameOverDialog writes the result into
 * ResultScene statics and sets isGameOver, so every later Update returns at once.
 */
using UnityEngine;

internal class ColliderInfo
{
    public Material normal;
    public Material highlight;
    public GameObject colliderObject;
}

public class JudgeParking : MonoBehaviour 
{
    public float activedMinDistance = 9.2f;
    private const float judgeAngle = 90.0f;
    public UILabel timelabel;
    public UISlider star1;
    public UISlider star2;
    public UISlider star3;
    public UILabel progressLabel;
    public UISlider parkingProgress;
    public GameObject arrowParking;

    public GameObject warningIcon;

    private float twoStar;
    private float threeStar;
    private float timeLeft;
    private float gameTime;
    private float countDownTime;
    private bool isGameOver = false;
    private GameObject parkingProgressObj;
    /// <summary>
    /// Full size of the parking rectangle, with x as width and z as length; halves of it give the
    /// corner offsets, and y stays zero so the corners lie in the area's plane.
    /// </summary>
    private Vector3 areaParkingOuter = new Vector3(3.4f, 0.0f, 9.0f);

    private Transform parkingAreaTransform;
    /// <summary>
    /// Number of sample cells across the bus width (and, below, its length) in CalculatePercent;
    /// the loop runs from -n/2 to n/2, which covers exactly n cells only when n is odd, for example
    /// 3 gives -1, 0, 1.
    /// </summary>
    public int wid_num = 3;         //  ---奇数
    public int long_num = 33;       //  ---奇数

	// Use this for initialization
	void Start () 
    {
        // Empty Inspector fields fall back to lookups by name or path; if an object is missing,
        // Find returns null and GetComponent throws.
        if(null == timelabel)
        {
            timelabel = GameObject.Find("TimeLabel").GetComponent<UILabel>();
        }
        if(null == star1)
        {
            star1 = GameObject.Find("star1").GetComponent<UISlider>();
        }
        if(null == star2)
        {
            star2 = GameObject.Find("star2").GetComponent<UISlider>();
        }
        if(null == star3)
        {
            star3 = GameObject.Find("star3").GetComponent<UISlider>();
        }
        if(null == arrowParking)
        {
            arrowParking = GameObject.Find("ParkingArrow");
        }

        if(null == warningIcon)
        {
            warningIcon = GameObject.Find("/UI Root (2D)/Camera/Anchor/Panel/AnchorCenter/jinxing");
        }

        if(null == parkingProgress)
        {
            parkingProgress = GameObject.Find("/UI Root (2D)/Camera/Anchor/Panel/AnchorCenter/ProgressBar").GetComponent<UISlider>();
        }

        if(null == progressLabel)
        {
            progressLabel = parkingProgress.transform.FindChild("ProgressLabel").GetComponent<UILabel>();
        }
        parkingProgressObj = parkingProgress.gameObject;

        // The parking target is always found by name, since there is no Inspector field for it.
        parkingAreaTransform = GameObject.Find("ParkPosition").transform;

        int levelIndex = BPDataShare.Instance.levelIndex;
        int stageIndex = BPDataShare.Instance.stageIndex;

        gameTime = BPConstant.gameTime[stageIndex, levelIndex];
        // Star thresholds are measured as time remaining: with gameTime 60 and a table value of
        // 20, threeStar is 40, and countDownTime is when star3 begins to drain.
        twoStar = gameTime - BPConstant.twoStar[stageIndex, levelIndex];
        threeStar = gameTime - BPConstant.threeStar[stageIndex, levelIndex];
        countDownTime = threeStar + BPConstant.countDownTime;

        timeLeft = gameTime;
		
		// Casting to int truncates the time, so 75.9 seconds shows as "01:15".
		var seconds=(int) timeLeft;
		timelabel.text= string.Format("{0:D2}:{1:D2}",seconds/60, seconds%60);
        star1.value = 1.0f;
        star2.value = 1.0f;
        star3.value = 1.0f;

        //奇数
        if ( wid_num % 2 == 0 )
        {
            ++wid_num;
        }
        if( long_num % 2 == 0 )
        {
            ++long_num;
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        if(isGameOver || BPInput.isGamePaused)
        {
            return;
        }
        Transform busTransform = CarControleScript.cachedBus;
        // An outside game-over flag ends the level as a loss; since time remains, it is recorded
        // as Crashed.
        if(BPInput.isGameOver)
        {
            PopGameOverDialog();
            return;
        }
	
        if(BPInput.isGameStarted)
        {
		    timeLeft -= Time.deltaTime;
		    var seconds=(int) timeLeft;
		    timelabel.text= string.Format("{0:D2}:{1:D2}",seconds/60, seconds%60);
        }

        // star calc
        if(timeLeft <= countDownTime)
        {
            if(timeLeft >= threeStar)
            {
                star3.value = (timeLeft - threeStar) / (countDownTime - threeStar);
            }
            else if(timeLeft >= twoStar)
            {
                star2.value = (timeLeft - twoStar) / (threeStar - twoStar);   
            }
            else
            {
                star1.value = timeLeft > 0.0f ? timeLeft / twoStar : 0.0f;
            }
        }
		
        // gameover calc
        if (timeLeft <= 0.0f )
        {
            PopGameOverDialog();
            return;
        }
        float distance = Vector3.Distance(parkingAreaTransform.position, busTransform.position);
        arrowParking.SetActive(distance >= activedMinDistance);

        Vector3 busPosition = busTransform.position;
        Vector3 areaPosition = parkingAreaTransform.position;
        Quaternion areaRotation = parkingAreaTransform.rotation;
        Vector3 tempAreaOuter = areaParkingOuter;
        // Mirroring x lets A1 to A4 walk around the rectangle, (+x,+z), (-x,+z), (-x,-z), (+x,-z),
        // which Pointcross needs.
        tempAreaOuter.x = -tempAreaOuter.x;

        Vector3   A1 = areaPosition + areaRotation * (areaParkingOuter / 2.0f);
        Vector3   A2 = areaPosition + areaRotation * (tempAreaOuter / 2.0f);
        Vector3   A3 = areaPosition - areaRotation * (areaParkingOuter / 2.0f);
        Vector3   A4 = areaPosition - areaRotation * (tempAreaOuter / 2.0f);

        bool isOrientSame = JudgeOrient();
        bool isPointCross = Pointcross(busPosition, A1, A2, A3, A4);

        // Sampling is skipped unless the centres are closer than half the combined lengths of the
        // area and the bus.
        bool isNear = Vector3.Distance(busPosition, areaPosition) < (areaParkingOuter.z + CarControleScript.cachedBusArea.z) / 2.0f;

        float progress = isNear ? CalculatePercent() : 0.0f;

        // The progress bar appears only when the bus faces the right way; a bus that is partly
        // inside but turned wrong shows the warning icon instead.
        bool isShow = progress > 0.0f && isOrientSame;
        parkingProgressObj.SetActive(isShow);
        warningIcon.SetActive(progress > 0.0f && !isOrientSame);

        if(isShow)
        {
            parkingProgress.value = progress;
            progressLabel.text = string.Format("{0:F0}%", progress * 100.0f);
        }

        if(isPointCross == false || isOrientSame == false)
        {
            return;
        }

        // The speed in local space has the same magnitude as in world space, so the bus must be
        // practically stopped.
        if(busTransform.InverseTransformDirection(busTransform.rigidbody.velocity).magnitude > 0.001f)
        {
            return;
        }
        // Progress is exactly 1 only when every sample cell lies inside the area; the star count
        // uses the same thresholds as the sliders.
        if(progress == 1.0f)
        {
            if(timeLeft >= threeStar)
            {
                PopGameOverDialog(true, 3);
            }
            else if(timeLeft >= twoStar)
            {
                PopGameOverDialog(true, 2);
            }
            else
            {
                PopGameOverDialog(true, 1);
            }
        }
    }

    /// <summary>
    /// Check whether two segments have intersections
    /// </summary>
    /// <param name="a1">Start point of first line segment</param>
    /// <param name="a2">End point of first line segment</param>
    /// <param name="b1">Start point of second line segment</param>
    /// <param name="b2">End point of second line segment</param>
    private bool Linecross(Vector3 a1, Vector3 a2, Vector3 b1, Vector3 b2)
    {
        // The test ignores height; it returns true when a1 and a2 lie on opposite sides of, or on,
        // the line through b1 and b2, judged by the sign of each cross product's y.
        a1.y = 0;
        a2.y = 0;
        b1.y = 0;
        b2.y = 0;

        Vector3 i = a1 - b1;
        i.y = 0;
        Vector3 j = a1 - b2;
        j.y = 0;
        Vector3 k = a2 - b1;
        k.y = 0;
        Vector3 l = a2 - b2;
        l.y = 0;

        Vector3 cross1 = Vector3.Cross(i, j);
        Vector3 cross2 = Vector3.Cross(k, l);

        return cross1.y * cross2.y <= 0;
    }

    /// <summary>
    /// Check whether the point is in the quadrilateral</summary>
    /// <param name="a1">Point to be checked</param>
    /// <param name="b1">Vertex</param>
    /// <param name="b2">Vertex</param>
    /// <param name="b3">Vertex</param>
    /// <param name="b4">Vertex</param>
    /// <returns>If the point is in the quadrilateral, return true, else return false</returns>
    private bool Pointcross(Vector3 a1, Vector3 b1, Vector3 b2, Vector3 b3, Vector3 b4)
    {
        // Each j is the signed side of the point relative to one edge; the point counts as inside
        // only if all four share a strict sign, so the vertices must be given in order around a
        // convex shape, and a point on an edge counts as outside.
        a1.y = 0;
        b1.y = 0;
        b2.y = 0;
        b3.y = 0;
        b4.y = 0;

        float j1 = Vector3.Cross(a1 - b1, a1 - b2).y;
        float j2 = Vector3.Cross(a1 - b2, a1 - b3).y;
        float j3 = Vector3.Cross(a1 - b3, a1 - b4).y;
        float j4 = Vector3.Cross(a1 - b4, a1 - b1).y;

        return  j1 * j2 > 0 &&
                j3 * j4 > 0 &&
                j1 * j3 > 0;
    }

    private bool JudgeOrient()
    {
        Transform busTransform = CarControleScript.cachedBus;
        // eulerAngles.y lies in the range 0 to 360; the second test handles wraparound, so a bus
        // at 350 and an area at 10 differ by 340, and |340-360| = 20 passes.
        float busYAngle = busTransform.rotation.eulerAngles.y;
        float areaYAngle = parkingAreaTransform.rotation.eulerAngles.y;


        if(Mathf.Abs(busYAngle - areaYAngle) < judgeAngle || Mathf.Abs(Mathf.Abs(busYAngle - areaYAngle) - 360.0f) < judgeAngle )
        {
            return true;
        }
        return false;
    }

    private float CalculatePercent()
    {
        Transform busTransform = CarControleScript.cachedBus;
        Vector3 busPosition = busTransform.position;
        Vector3 areaPosition = parkingAreaTransform.position;

        Quaternion busRotation = busTransform.rotation;
        
        // The bus footprint is split into a wid_num by long_num grid; these vectors span one cell
        // in the bus's local axes.
        float t = CarControleScript.cachedBusArea.x/wid_num;
        Vector3  busWidPerVector  = new Vector3(t,0,0);

        t = CarControleScript.cachedBusArea.z/long_num;
        Vector3  busLongPerVector = new Vector3(0,0,t);

        int half_wid = wid_num / 2;
        int half_long = long_num / 2;
        int count = 0;

        // A1 and A2 are the midpoints of the area's two ends; A3, A4, A5 and A6 are its corners in
        // order around the rectangle.
        Vector3 areaWidVector = parkingAreaTransform.right * areaParkingOuter.x / 2.0f;
        Vector3 areaLongVector = parkingAreaTransform.forward * areaParkingOuter.z / 2.0f;

        Vector3 A1 = areaPosition + areaLongVector;
        Vector3 A2 = areaPosition - areaLongVector;
        Vector3 A3 = A1 + areaWidVector;
        Vector3 A4 = A1 - areaWidVector;
        Vector3 A5 = A2 - areaWidVector;
        Vector3 A6 = A2 + areaWidVector;
        
        for(int wid_index = -half_wid;wid_index <= half_wid;++wid_index)
        {
            for(int long_index = -half_long;long_index <= half_long;++long_index)
            {
                // This is the cell centre placed in the bus frame; B1 to B4 are its corners, and
                // the cell counts only if all four lie inside the area.
                Vector3 newBusPosition = busPosition + busRotation * (busWidPerVector*wid_index + busLongPerVector*long_index);
                Vector3 B1 = newBusPosition - busRotation * (busWidPerVector/2.0f + busLongPerVector/2.0f);
                Vector3 B2 = newBusPosition - busRotation * (busWidPerVector/2.0f - busLongPerVector/2.0f);
                Vector3 B3 = newBusPosition + busRotation * (busWidPerVector/2.0f + busLongPerVector/2.0f) ;
                Vector3 B4 = newBusPosition + busRotation * (busWidPerVector/2.0f - busLongPerVector/2.0f);

                if(Pointcross(B1,A3,A4,A5,A6) && Pointcross(B2,A3,A4,A5,A6) &&
					Pointcross(B3,A3,A4,A5,A6) && Pointcross(B4,A3,A4,A5,A6))
                {
                    ++count;
                }
            }
        }
        // With 3 by 33 cells, 66 cells inside give 66/99 ≈ 0.667, which the label shows as "67%".
        return (float)count / (wid_num*long_num);
    }

    private void PopGameOverDialog(bool isWin = false, int stars = 0 )
    {
        ResultScene.iswin = isWin;
        ResultScene.starnum = stars;
        ResultScene.currenttime = gameTime-timeLeft;
        // Any call made with time remaining, including a win, records Crashed as the reason.
        ResultScene.reason =  timeLeft <= 0.0f ? FaileReson.OutOfTime : FaileReson.Crashed;
            
        isGameOver = true;
        // Setting the shared flag as well stops Update from popping the dialog again.
        BPInput.isGameOver = true;
        // Running out of time goes straight to the result dialog; every other ending goes through
        // the pre-result dialog.
        if (timeLeft <= 0.0f )
        {
            BPUtility.PopGameResultDialog();
        }
        else
        {
            BPUtility.PopGamePreResultDialog();
        }
    }
}
