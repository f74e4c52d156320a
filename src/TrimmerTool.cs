/*
 * Lets the player drag a trimmer sprite with the mouse. While it is inside a trigger tagged
 * MaskImage, it stamps copies of circleGO along its path. Each trigger tagged MaskCollider raises
 * count. Once count reaches collidersCount, the tool stops following the mouse, and the next
 * release fades out maskHairGO, runs Fade.FadeInFadeOut and hides the masking objects. The mouse
 * handlers and the trigger handlers share canMove and canDraw: triggers set canDraw, mouse press
 * and release set canMove, and a stamp needs both.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class TrimmerTool : MonoBehaviour
{

    SoundController _soundController;

    BoxCollider2D _boxCollider2D;

    public bool canMove;

    public GameObject circleGO;
    public GameObject circleParent;

    public bool canDraw;
    /// <summary>
    /// Position of the last stamp. A new stamp is made only after the tool has moved away from it.
    /// </summary>
    public Vector2 currentPos = new Vector2();

    Vector2 previousPos = new Vector2();

    SpriteRenderer srOfTool;

    Sprite spriteOfStationaryTool;
    Sprite spriteOfMoveableTool;

    //if it touches the image instead of mark alone.
    int count = 0;

    Fade _fade;

    public GameObject bgForMasking;
    public GameObject bottomGOForMasking;
    public GameObject maskingParentGO;
    public GameObject hairParticle;
    TweenScale _tweenScale;
    /// <summary>
    /// Threshold compared with count, both to stop dragging and to start the fade.
    /// </summary>
    public int collidersCount;

    public GameObject maskHairGO;
    SpriteRenderer srOfmaskHairGO;


    // Use this for initialization
    void Start()
    {
        _soundController = FindObjectOfType<SoundController>();

        _boxCollider2D = GetComponent<BoxCollider2D>();

        srOfTool = GetComponent<SpriteRenderer>();
        spriteOfStationaryTool = Resources.Load<Sprite>("BrainSurgery/tray-machine");
        spriteOfMoveableTool = Resources.Load<Sprite>("BrainSurgery/hair-machine");
        _fade = FindObjectOfType<Fade>();
        _tweenScale = GetComponent<TweenScale>();
        srOfmaskHairGO = maskHairGO.GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void OnMouseDown()
    {

        canMove = true;

        srOfTool.sprite = spriteOfMoveableTool;
        _tweenScale.enabled = false;

    }

    public void OnMouseDrag()
    {

        // Once enough MaskCollider triggers have been entered, dragging no longer moves the tool
        // or stamps.
        if (count < collidersCount)
        {

            if (canMove)
            {
                gameObject.transform.position = (Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10)));
            }

            // No stamp is made if the tool has not moved since the last one. DrawImage repeats
            // this check because OnTriggerStay2D calls it directly.
            if (currentPos.x != transform.position.x || currentPos.y != transform.position.y)
            {

                if (canDraw && canMove)
                {
                    DrawImage();
                }


            }
        }




    }

    public void OnMouseUp()
    {

        canMove = false;
        _tweenScale.enabled = true;
        srOfTool.sprite = spriteOfStationaryTool;

        // On every release, finished or not, the tool returns to its parent's local origin over
        // 0.25 s.
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0, 0, 0), "time", 0.25f, "islocal", true));

        Debug.Log("onmouseup called");
        // This is the same as count >= collidersCount. For example, with collidersCount 3, the
        // first release after the third MaskCollider entry starts the fade.
        if (count > collidersCount - 1)
        {
            Debug.Log("Trimmed");
            StartCoroutine(FadeInOutE());

        }

    }

    /// <summary>
    /// Alpha drops by 0.05 twenty times, 0.05 s apart, so maskHairGO goes from opaque to about zero
    /// in about one second. The masking objects are hidden one second after the screen fade starts.
    /// </summary>
    IEnumerator FadeInOutE()
    {

        float alpha = 1f;



        for (int i = 0; i < 20; i++)
        {

            alpha -= 0.05f;

            srOfmaskHairGO.color = new Color(1f, 1f, 1f, alpha);

            yield return new WaitForSeconds(0.05f);

        }
       
       
        yield return new WaitForSeconds(0.1f);
        _fade.FadeInFadeOut();

        yield return new WaitForSeconds(1f);
        bgForMasking.SetActive(false);
        bottomGOForMasking.SetActive(false);
        maskingParentGO.SetActive(false);

        _soundController.PlayDoneEffectSound();
    }

    void DrawImage()
    {

        if (currentPos.x != transform.position.x || currentPos.y != transform.position.y)
        {

            GameObject circle = Instantiate(circleGO);
            // Each stamp sits 0.7 world units above the tool, at z 0.
            circle.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 0.7f, 0);
           

            currentPos = transform.position;
            // Assigning transform.parent keeps the world position just set, so the stamp stays
            // where it was placed.
            circle.transform.parent = circleParent.transform;


        }

    }



    void OnTriggerEnter2D(Collider2D other)
    {


        if (other.gameObject.tag == "MaskImage")
        {
            canDraw = true;
            hairParticle.SetActive(true);
            _soundController.PlayHairTrimmerSound();
        }
        // Each entry counts, so leaving and re-entering the same MaskCollider raises count again.
        if (other.gameObject.tag == "MaskCollider")
        {
            Debug.Log("mask collider");
            count++;
        }

    }

    void OnTriggerExit2D(Collider2D other)
    {


        // Leaving the mask area stops stamping, the particles and the trimmer sound together.
        if (other.gameObject.tag == "MaskImage")
        {
            canDraw = false;
            hairParticle.SetActive(false);
            _soundController.StopHairTrimmer();
        }


    }


    void OnTriggerStay2D(Collider2D other)
    {
        // Also stamps while held inside any trigger when canDraw is set, even without a drag
        // event; a released tool returning to its slot stamps nothing.
        if (canDraw && canMove)
        {
            DrawImage();
        }

    }
}
