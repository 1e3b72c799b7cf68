/*
 * Keeps an orthographic map camera over a square ground plane, sized by a slider and aimed at the
 * player. Each size change enables the camera, works out the x and z range that keeps the view
 * inside the plane, and clamps the player position into it as the goal. Update eases the camera
 * toward that goal and then disables it, or disables it after a short unscaled countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraMapPosition : MonoBehaviour
{
    [Header("Задаваемые параметры")]
    public float[] sizeCameraArray;
    public Transform mapGroundPlane;
    public GameObject sliderObject;
    public float minSizeCam, maxSizeCam;
    [SerializeField] private Slider camSlider;

    [Header("FOR CHEAK")]
    [SerializeField] int cameraChecked;
    [SerializeField] private Camera mapCamara;


    private float cameraXPos,cameraZPos;
    private float cameraXPosMin, cameraXPosMax, cameraZPosMin, cameraZPosMax,
        cameraSize, planeSize, planeStartPositionX, planeStartPositionZ;
    private bool mastLerp;
    private Vector3 newCameraPos;
    private float timeForDisable;
    private bool timeForDisableStart;

    private float lerpValue = 0.1f;
    private void Awake()
    {
        mapCamara = GetComponent<Camera>();
        // Unity's built-in plane mesh is 10 units wide at scale 1. For example, scale 5 gives a
        // 50-unit side, and a plane centred at x = 0 starts at -25. OnEnable needs these before Start.
        planeSize = mapGroundPlane.localScale.x * 10;
        planeStartPositionX = mapGroundPlane.position.x - planeSize / 2;
        planeStartPositionZ = mapGroundPlane.position.z - planeSize / 2;
    }
    // Start is called before the first frame update
    void Start()
    {
        mapCamara.enabled = true;
        cameraSize = mapCamara.orthographicSize;

        camSlider = sliderObject.GetComponentInChildren<Slider>();

        // The slider's bounds become the allowed orthographic sizes, and the slider starts at the
        // largest.
        camSlider.minValue = minSizeCam;
        camSlider.maxValue = maxSizeCam;
        camSlider.value = camSlider.maxValue;
    }

    // Update is called once per frame
    void Update()
    {
        if(mastLerp)
        {
            // Moves 10% of the remaining distance each frame, so 10 units away becomes 9, then
            // 8.1; the speed depends on frame rate.
            transform.position = Vector3.Lerp(transform.position, newCameraPos, lerpValue);

            if ((Vector3.Distance(newCameraPos,transform.position) < 2 * lerpValue))
            {
                mastLerp = false;
                mapCamara.enabled = false;
            }
        }

        if(timeForDisableStart)
        {
            // Unscaled time keeps the countdown running while Time.timeScale is 0.
            timeForDisable -= Time.unscaledDeltaTime;
            if (timeForDisable <= 0)
            {
                timeForDisableStart = false;
                mapCamara.enabled = false;
            }
        }

    }

    public void ChangeCameraSizeValue()
    {
        mapCamara.enabled = true;

        mapCamara.orthographicSize = camSlider.value;

        ActMinMaxPos();
    }
    /// <summary>
    /// On first enable this runs before Start, so camSlider is still its serialized reference at
    /// that point.
    /// </summary>
    private void OnEnable()
    {
        mapCamara.enabled = true;
        ChangeCameraSizeValue();
    }

    private void ActMinMaxPos()
    {
        cameraSize = mapCamara.orthographicSize;

        // Pulls each bound inward by the orthographic size: with a 50-unit plane starting at -25
        // and size 10, x is limited to -15..15.
        cameraXPosMin = planeStartPositionX + cameraSize;
        cameraXPosMax = planeStartPositionX - cameraSize + planeSize;

        cameraZPosMin = planeStartPositionZ + cameraSize;
        cameraZPosMax = planeStartPositionZ - cameraSize + planeSize;

        cameraXPos = Mathf.Clamp(PlayerController.Instance.player.transform.position.x, cameraXPosMin, cameraXPosMax);
        cameraZPos = Mathf.Clamp(PlayerController.Instance.player.transform.position.z, cameraZPosMin, cameraZPosMax);
        newCameraPos = transform.position.Y(new Vector3(cameraXPos, 0, cameraZPos));
        // Snapping the current position into the new bounds first means a zoom-out never leaves
        // the view past the plane edge while it eases toward the goal.
        transform.position = new Vector3
            (
            Mathf.Clamp(transform.position.x, cameraXPosMin, cameraXPosMax),
            transform.position.y,
            Mathf.Clamp(transform.position.z, cameraZPosMin, cameraZPosMax)
            );

        // Within 0.2 units there is nothing to ease toward, so the camera stays on only for a 0.1
        // s countdown instead.
        if ((Vector3.Distance(newCameraPos, transform.position) > 2 * lerpValue))
        {
            mastLerp = true;
        }
        else
        {
            timeForDisable = 0.1f;
            timeForDisableStart = true;
        }
    }
}
