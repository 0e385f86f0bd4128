/*
 * Moves a character controller along the camera's facing direction each frame while MoveForward is
 * set, and pulls it down whenever it is not grounded. It also turns the second child's cursor to
 * the camera's yaw. ChangeIcon swaps that child's sprite and starts or stops its audio to match
 * MoveForward, and OnEnable and OnDisable reset walking to off.
 */
using UnityEngine;

public class VRRaycastWalk : MonoBehaviour
{
    public Camera MainCamera;
    public bool MoveForward;
    private CharacterController cc;
    public Sprite[] icons;

    //walk speed
    private float walkSpeed;
    /// <summary>
    /// walkSpeed copies Speed only in Awake, so later changes to Speed do not affect walking.
    /// </summary>
    public float Speed = 0.1f;
    public float vSpeed = 0.15f;

    void Awake()
    {
        MainCamera = GetComponentInChildren<Camera>();
        cc = GetComponent<CharacterController>();

        //walk speed
        walkSpeed = Speed;
    }

    void OnEnable()
    {
        MoveForward = false;
        ChangeIcon();
    }

    void Update()
    {
        Vector3 initPos = transform.position;
        if (MoveForward)
        {
            Vector3 direction = MainCamera.transform.TransformDirection(Vector3.forward);
            cc.Move(direction * walkSpeed);

            // A move shorter than 90% of walkSpeed (under 0.09 when Speed is 0.1) means the
            // controller was blocked, so the child's audio is muted.
            if (Vector3.Distance(initPos, transform.position) < walkSpeed * 0.9)
            {
                gameObject.transform.GetChild(1).gameObject.GetComponent<AudioSource>().mute = true;
            }
            else
            {
                gameObject.transform.GetChild(1).gameObject.GetComponent<AudioSource>().mute = false;
            }
        }

        if (!cc.isGrounded)
        {
            cc.Move(Vector3.down * vSpeed);
        }

        //rotate cursor with MainCamera
        Vector3 newCamRot = new Vector3(90, MainCamera.transform.eulerAngles.y, 0);
        // A pitch of 90 lays the cursor flat, and only the camera's yaw is followed.
        gameObject.transform.GetChild(1).transform.eulerAngles = newCamRot;
    }

    public void ChangeIcon()
    {
        if (MoveForward)
        {
            gameObject.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = icons[1];
            if (GameState.IsSoundOn)
            {
                gameObject.transform.GetChild(1).gameObject.GetComponent<AudioSource>().Play();
            }
        }
        else
        {
            gameObject.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = icons[0];
            gameObject.transform.GetChild(1).gameObject.GetComponent<AudioSource>().Stop();
        }
    }

    void OnDisable()
    {
        MoveForward = false;
        ChangeIcon();
    }
}
