/*
 * Turns a row of buttons inside panel into a looping carousel that snaps to the button nearest the
 * center marker. Every frame, Update compares each button's world x with center. Any button more
 * than 30 units off has its anchored x shifted by the row length (button count times btnDistanece)
 * toward the other side. Update then takes the nearest button as minButtonNum and, unless a drag
 * is in progress, eases panel so that button's anchored x moves toward zero. StartDrag and EndDrag
 * must be wired to drag events. ScrolToIndex, Next and Previous pin the target index, which stops
 * the nearest-button search until the next drag starts.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class ScrollRectSnap : MonoBehaviour
{
    public RectTransform panel; //to hold all the buttons
    public GameObject[] btns; //all the buttons
    public RectTransform center;

    public float[] distances;
    public float[] distanceReposition;

    private bool draging = false; //if currently dragging

    private int btnDistanece;
    private int minButtonNum;

    public float scrollVelosity;

    private bool isScrollIndexSet = false;

    void Start()
    {
        int btnLength = btns.Length;
        distances = new float[btnLength];
        distanceReposition = new float[btnLength];

        // Spacing is taken from the first two buttons only, so btns needs at least two entries;
        // the value is truncated to an int.
        btnDistanece = (int)Mathf.Abs(btns[1].GetComponent<RectTransform>().anchoredPosition.x - btns[0].GetComponent<RectTransform>().anchoredPosition.x);



        // Maps SelectedRoom to the index one lower and wraps 0 to the last button: with 5 buttons,
        // 3 gives 2 and 0 gives 4.
        int selectedRoomIndex = Interfejs.SelectedRoom - 1 < 0 ? btns.Length - 1 : Interfejs.SelectedRoom - 1;

        SetToIndex(selectedRoomIndex);
    }



    void Update()
    {
        for (int i = 0; i < btns.Length; i++)
        {
            distanceReposition[i] = center.GetComponent<RectTransform>().position.x - btns[i].GetComponent<RectTransform>().position.x;
            distances[i] = Mathf.Abs(distanceReposition[i]);

            // A positive offset means the button lies left of center, so it moves right by a full
            // row; the next block does the reverse.
            if (distanceReposition[i] > 30)
            {
                float curX = btns[i].GetComponent<RectTransform>().anchoredPosition.x;
                float curY = btns[i].GetComponent<RectTransform>().anchoredPosition.y;

                Vector2 newAnchoredPos = new Vector2(curX + (btns.Length * btnDistanece), curY);
                btns[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;
            }

            if (distanceReposition[i] < -30)
            {
                float curX = btns[i].GetComponent<RectTransform>().anchoredPosition.x;
                float curY = btns[i].GetComponent<RectTransform>().anchoredPosition.y;

                Vector2 newAnchoredPos = new Vector2(curX - (btns.Length * btnDistanece), curY);
                btns[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;
            }



        }



        float minDistance = Mathf.Min(distances);

        // If several buttons tie, the last matching index wins. The search is skipped while an
        // index is pinned.
        for (int i = 0; i < btns.Length && !isScrollIndexSet; i++)
        {
            if (minDistance == distances[i])
            {
                minButtonNum = i;
            }
        }

        // When even the nearest button is more than 1.5 units off and nothing is pinned, one step
        // is taken: Next if that button lies left of center, Previous otherwise. Both pin their
        // result.
        if (minDistance > 1.5 && !isScrollIndexSet)
        {

            if (distanceReposition[minButtonNum] > 0)
            {
                Next();
            }
            else
            {
                Previous();
            }
        }



        if (!draging)
        {
            // The panel's target x is the negated anchored x of the chosen button.
            LerpToBtn(-btns[minButtonNum].GetComponent<RectTransform>().anchoredPosition.x);

        }






    }

    void LerpToBtn(float position)
    {
        // Covers a fraction deltaTime*5 of the gap each frame: about 8% at 60 fps. Lerp clamps
        // that fraction at 1, so at very low frame rates the panel jumps straight to the target.
        float newX = Mathf.Lerp(panel.anchoredPosition.x, position, Time.deltaTime * 10f / 2);
        Vector2 newPosition = new Vector2(newX, panel.anchoredPosition.y);

        panel.anchoredPosition = newPosition;
    }

    public void StartDrag()
    {
        draging = true;
        // Starting a drag releases any pinned index, so the nearest-button search runs again.
        isScrollIndexSet = false;
    }

    public void EndDrag()
    {
        draging = false;
    }

    public int GetCurrentButtonIndex()
    {
        return minButtonNum;
    }
    public void ScrolToIndex(int ind)
    {
        isScrollIndexSet = true;
        minButtonNum = ind;
    }

    public void Next()
    {
        // Increments minButtonNum, wraps it with modulo and pins it. The button after it is then
        // pushed right by a full row. With 4 buttons and index 3, the target becomes 0 and button
        // 1 is moved.
        int selectedRoomIndex = (minButtonNum += 1) % btns.Length;
        ScrolToIndex(selectedRoomIndex);
        selectedRoomIndex = (selectedRoomIndex + 1) % btns.Length;

        float curX = btns[selectedRoomIndex].GetComponent<RectTransform>().anchoredPosition.x;
        float curY = btns[selectedRoomIndex].GetComponent<RectTransform>().anchoredPosition.y;
        Vector2 newAnchoredPos = new Vector2(curX + (btns.Length * btnDistanece), curY);
        btns[selectedRoomIndex].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;







    }

    public void Previous()
    {
        // Decrements, wraps -1 to the last index and pins it. The button before it is then pushed
        // left by a full row. With 4 buttons and index 0, the target becomes 3 and button 2 is
        // moved.
        int selectedRoomIndex = (minButtonNum -= 1) < 0 ? btns.Length - 1 : minButtonNum;
        ScrolToIndex(selectedRoomIndex);

        selectedRoomIndex = selectedRoomIndex - 1 < 0 ? btns.Length - 1 : selectedRoomIndex - 1;

        float curX = btns[selectedRoomIndex].GetComponent<RectTransform>().anchoredPosition.x;
        float curY = btns[selectedRoomIndex].GetComponent<RectTransform>().anchoredPosition.y;

        Vector2 newAnchoredPos = new Vector2(curX - (btns.Length * btnDistanece), curY);
        btns[selectedRoomIndex].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;

    }

    public void SetToIndex(int ind)
    {
        // Places the panel at once without easing; Start uses it for the initial room.
        minButtonNum = ind;

        float newX = -btns[minButtonNum].GetComponent<RectTransform>().anchoredPosition.x;
        Vector2 newPosition = new Vector2(newX, panel.anchoredPosition.y);

        panel.anchoredPosition = newPosition;
    }

}
