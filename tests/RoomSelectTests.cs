/*
 * Checks the room carousel that Program.BuildRoomSelect lays out at x = 0, 12, 24 and 36. The
 * panel is centred on a room when its x is minus that room's x, which X reads. The cases cover the
 * starting room, rooms moved across the ends, snapping after a drag, and the index commands.
 */
using UnityEngine;
using Xunit;

public class RoomSelectTests : SceneTest
{
    static float X(GameObject button)
    {
        return button.GetComponent<RectTransform>().anchoredPosition.x;
    }

    [Theory]
    [InlineData(0, 3)]
    [InlineData(2, 1)]
    public void StartShowsTheRoomBeforeTheSelectedOne(int selectedRoom, int index)
    {
        Interfejs.SelectedRoom = selectedRoom;
        ScrollRectSnap snap = Program.BuildRoomSelect();
        Assert.Equal(index, snap.GetCurrentButtonIndex());
        Assert.Equal(-12 * index, snap.panel.anchoredPosition.x);
    }

    [Theory]
    [InlineData(0, 0, 48)]
    [InlineData(1, 3, -12)]
    public void ButtonsFarOffOneSideMoveToTheOther(int selectedRoom, int button, float x)
    {
        Interfejs.SelectedRoom = selectedRoom;
        ScrollRectSnap snap = Program.BuildRoomSelect();
        Assert.Equal(x, X(snap.btns[button]));
    }

    [Theory]
    [InlineData(-5, 0)]
    [InlineData(5, 2)]
    public void DragMovesOnOneRoomAndEasesThereOnceItEnds(float dx, int index)
    {
        ScrollRectSnap snap = Program.BuildRoomSelect();
        snap.StartDrag();
        // The scene starts at -36 with SelectedRoom 0. A drag of -5 ends on index 0 and +5 on
        // index 2, and the panel stays where the drag put it until EndDrag.
        snap.panel.anchoredPosition = new Vector2(-36 + dx, 0);
        Program.Run("wait 0.3");
        Assert.Equal(index, snap.GetCurrentButtonIndex());
        Assert.Equal(-36 + dx, snap.panel.anchoredPosition.x);
        snap.EndDrag();
        Program.Run("wait 1");
        Assert.Equal(-X(snap.btns[index]), snap.panel.anchoredPosition.x, 1);
    }

    [Theory]
    [InlineData(0, "Next", 0)]
    [InlineData(1, "Previous", 3)]
    public void NextAndPreviousWrapAroundAndEaseThere(int selectedRoom, string command, int index)
    {
        Interfejs.SelectedRoom = selectedRoom;
        ScrollRectSnap snap = Program.BuildRoomSelect();
        Program.Run(command);
        Program.Run("wait 1");
        Assert.Equal(index, snap.GetCurrentButtonIndex());
        Assert.Equal(-X(snap.btns[index]), snap.panel.anchoredPosition.x, 1);
    }

    [Fact]
    public void ScrolToIndexEasesThereAndSetToIndexJumps()
    {
        ScrollRectSnap snap = Program.BuildRoomSelect();
        Program.Run("ScrolToIndex 2");
        // After the command's one frame the panel is still on its way; SetToIndex sets -12 within
        // its own frame.
        Assert.NotEqual(-24, snap.panel.anchoredPosition.x, 1);
        Program.Run("wait 1");
        Assert.Equal(2, snap.GetCurrentButtonIndex());
        Assert.Equal(-24, snap.panel.anchoredPosition.x, 1);
        Program.Run("SetToIndex 1");
        Assert.Equal(-12, snap.panel.anchoredPosition.x);
    }
}
