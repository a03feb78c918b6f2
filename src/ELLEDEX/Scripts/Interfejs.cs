using UnityEngine;

/// <summary>
/// Holds only static state, which lasts across scenes.
/// </summary>
public class Interfejs : MonoBehaviour {

    public static int SelectedRoom = 0; //1-based, 0 while none is chosen
}
