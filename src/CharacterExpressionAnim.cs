/*
 * Plays a looping sprite animation on the attached Image. It loads frames spriteLocation+1 to
 * spriteLocation+5 from Resources and plays them forward and then backward, 0.1 s per frame, with
 * a 0.5 s hold at each end. One cycle takes 2 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class CharacterExpressionAnim : MonoBehaviour
{
    Image imgOfExpression;
    Sprite spriteOfExpression;

    public string spriteLocation;

    /// <summary>
    /// Starting from OnEnable means each activation begins the cycle at frame 1.
    /// </summary>
    void OnEnable()
    {
        imgOfExpression = GetComponent<Image>();
        StartCoroutine(AnimationE());
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator AnimationE()
    {
        while (true)
        {
            for (int i = 1; i < 6; i++)
            {
                spriteOfExpression = Resources.Load<Sprite>(spriteLocation + i);
                imgOfExpression.sprite = spriteOfExpression;
                yield return new WaitForSeconds(.1f);

            }

            yield return new WaitForSeconds(.5f);

            // Frame 5 is shown again here, so the end frame stays up for the hold plus two frame
            // times.
            for (int j = 5; j > 0; j--)
            {
                spriteOfExpression = Resources.Load<Sprite>(spriteLocation + j);
                imgOfExpression.sprite = spriteOfExpression;
                yield return new WaitForSeconds(.1f);

            }

            yield return new WaitForSeconds(.5f);
        }
    }


}
