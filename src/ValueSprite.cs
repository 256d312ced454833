using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows an int as a row of digit sprites, with the ones digit at this transform and higher digits
/// to its left. CreateNumSprite must run before SetValue, since SetValue reads the lists it builds.
/// </summary>
public class ValueSprite : MonoBehaviour
{
    // Each number's prefab must have sprite renderer,
    // and must not have flip, scale value.
    // Don't assign prefabNum to prefub folder, but keep in scene.
    [SerializeField]
    private GameObject prefabNum = null;

    // 0 ~ 9 sprite
    [SerializeField]
    private Sprite _0 = null;
    [SerializeField]
    private Sprite _1 = null;
    [SerializeField]
    private Sprite _2 = null;
    [SerializeField]
    private Sprite _3 = null;
    [SerializeField]
    private Sprite _4 = null;
    [SerializeField]
    private Sprite _5 = null;
    [SerializeField]
    private Sprite _6 = null;
    [SerializeField]
    private Sprite _7 = null;
    [SerializeField]
    private Sprite _8 = null;
    [SerializeField]
    private Sprite _9 = null;
    [SerializeField]
    private Sprite _Minus = null;
    [SerializeField]
    private Sprite _Comma = null;

    // the maximum number of spaces to place
    [SerializeField]
    private int maxDigit = 5;

    // the distance between the number (in the list Obj) of (little) Screen pixel value
    [SerializeField]
    private int step = 256;

    // the offset of the comma in screen pixel value
    [SerializeField]
    private int commaoff = 10;

    // whether you want to center the digits
    [SerializeField]
    private bool centerFlag = false;
    // whether you want to display the comma
    [SerializeField]
    private bool commaFlag = false;

    //spacing list of numbers
    private List<GameObject> listObj;

    private List<GameObject> listCommaObj;
    // valueDigit is manage spacing number count
    private int valueDigit = -1;

    /// <summary>
    /// Instantiate copies the active state of prefabNum, so new digit objects start hidden until
    /// SetValue shows them.
    /// </summary>
    private void Awake()
    {
        // deactivate source prefab object
        this.prefabNum.SetActive(false);
    }

    public void CreateNumSprite(int d)
    {
        // maxDigit is replaced here, and SetValue and ChangeCenterPos loop over it, so it must not
        // change without rebuilding the lists.
        maxDigit = d;
        // You must normalize the original screen pixel in the editor,
        // since Unity pixel value in the main camera screen pixel value has been converted
        float ScalePixel = Camera.main.orthographicSize / Screen.height;

        this.listObj = new List<GameObject>();

        this.listCommaObj = new List<GameObject>();

        // Processed according to the screen size of the scale
        float offsetInterval = step * ScalePixel;
        // Example: orthographicSize 5 and Screen.height 1000 give ScalePixel 0.005, so step 256
        // becomes 1.28 units between digits and commaoff 10 becomes 0.05.
        float offsetIntervalComma = commaoff * ScalePixel;

        // Sprite placement initial position reference point
        Vector3 pos = transform.position;

        // comma correction value
        float commaShift = 0;

        for (int i = 0; i < maxDigit; i++)
        {

            // A comma goes before digits 3, 6 and so on, and every later digit moves a further
            // half interval left. maxDigit 7 makes two commas, stored in order so SetValue finds
            // each at (i / 3) - 1.
            if (commaFlag && (i % 3) == 0 && i != 0)
            {
                GameObject comma;

                // generate comma origin prefab, conversion, and the sprite anchor value set
                comma = GameObject.Instantiate(prefabNum);
                // define the parent node
                comma.transform.parent = transform;

                // Calculate the transformed position of the screen pixel units value
                // in unity position units
                comma.transform.position = new Vector3((pos.x) + offsetInterval * i * -1.0f - commaShift + offsetIntervalComma, pos.y, pos.z);

                // loading the comma sprite
                SpriteRenderer view = comma.GetComponent<SpriteRenderer>();
                view.sprite = this._Comma;

                // save comma object
                listCommaObj.Add(comma);
                // adjust correction
                commaShift += offsetInterval / 2;
            }

            GameObject digit;

            // generate origin prefab, conversion, and the sprite anchor value set
            digit = GameObject.Instantiate(prefabNum);
            // define the parent node
            digit.transform.parent = transform;

            // Calculate the transformed position of the screen pixel units value
            // in unity position units
            digit.transform.position = new Vector3((pos.x) + offsetInterval * i * -1.0f - commaShift, pos.y, pos.z);

            // save objects
            listObj.Add(digit);
        }
    }

    // set the value to display
    public void SetValue(int val)
    {
        int rest = val;

        // To display the maximum score digits over 10 to the n value
        int max = (int)Mathf.Pow(10, maxDigit);
        // The value is clamped to the largest that fits, e.g. maxDigit 5 gives 99999.
        if (rest >= max)
        {
            rest = max - 1;
        }

        // flag variable, whether the number is Avail
        bool first = true;

        // save the current number of valueDigit prior
        int previousDigit = this.valueDigit;
        // deployment number currently active valueDigit, the number of init
        this.valueDigit = 0;

        // go through every digit space
        for (int i = 0; i < maxDigit; i++)
        {
            if (commaFlag && (i % 3) == 0 && i != 0)
            {
                int commaIndex = (i / 3) - 1;
                GameObject comma = listCommaObj[commaIndex];

                // A comma is shown only while higher digits remain: 1234 shows the comma before
                // the 1, while 999 hides it.
                if (first)
                {
                    comma.SetActive(true);
                }
                else
                {
                    comma.SetActive(false);
                }
            }


            GameObject digit = this.listObj[i];

            // Be set to Active, the value of ValueDigit increase, error implicated in the center of reference value
            if (first)
            {
                // Zero still shows one digit, because the ones place is written before first is
                // cleared.
                this.valueDigit += 1;
                digit.SetActive(true);
                // The remaining number divided by 10
                int digitValue = rest % 10;
                // Find Sprite Renderer in each space, and set to the appropriate number
                this.SetNum(digit, digitValue);
                // If the input number of tens, false
                if (rest < 10)
                {
                    first = false;
                }
                else
                {
                    rest = rest / 10;
                }
            }
            else
            {
                // hide the unused digit spaces
                digit.SetActive(false);
            }
        }

        // adjusting the reference of the central value , if number of digits has changed
        if (centerFlag && previousDigit != valueDigit)
        {
            ChangeCenterPos();
        }
    }

    // Reference to center position adjustment
    private void ChangeCenterPos()
    {
        Vector3 pos = transform.position;
        // You must normalize the original screen pixel in the editor,
        // since Unity pixel value in the main camera screen pixel value has been converted
        float ScalePixel = Camera.main.orthographicSize / Screen.height;
        // Processed according to the screen size of the scale
        float offsetInterval = step * ScalePixel;
        float offsetIntervalComma = commaoff * ScalePixel;
        // half of ((Pixel interval number of sprites in unity) * (number of digits set) + the shown commas' gaps)
        float offset = ((valueDigit - 1) * offsetInterval + (commaFlag ? (valueDigit - 1) / 3 : 0) * offsetInterval / 2) * 0.5f;

        // comma correction value
        float commaShift = 0;

        // Shifting by half the span of the active digits and commas centres them on the
        // transform. For example, 3 digits 1.28 apart sit at +1.28, 0 and -1.28. Commas keep
        // their places from CreateNumSprite, shifted alike.
        for (int i = 0; i < maxDigit; i++)
        {
            if (commaFlag && (i % 3) == 0 && i != 0)
            {
                listCommaObj[(i / 3) - 1].transform.position = new Vector3(offset + pos.x + offsetInterval * i * -1.0f - commaShift + offsetIntervalComma, pos.y, pos.z);
                commaShift += offsetInterval / 2;
            }

            GameObject digit = this.listObj[i];
            // In the unity position reference position Transform.position the offset was taken from the unit position
            digit.transform.position = new Vector3(offset + pos.x + offsetInterval * i * -1.0f - commaShift, pos.y, pos.z);
        }
    }

    // Number of sprites and put the corresponding setting
    public void SetNum(GameObject obj, int num)
    {
        // A number outside 0 to 9 leaves the current sprite unchanged.
        if( num < 0 || num > 9 )
        {
            return;
        }

        SpriteRenderer view = obj.GetComponent<SpriteRenderer>();
        // Objects without a SpriteRenderer are skipped.
        if( view != null )
        {
            Sprite sp = _0;
            switch( num )
            {
                case 0: sp = _0; break;
                case 1: sp = _1; break;
                case 2: sp = _2; break;
                case 3: sp = _3; break;
                case 4: sp = _4; break;
                case 5: sp = _5; break;
                case 6: sp = _6; break;
                case 7: sp = _7; break;
                case 8: sp = _8; break;
                case 9: sp = _9; break;
            }
            view.sprite = sp;
        }
    }
}
