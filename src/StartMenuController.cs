using UnityEngine;

public class StartMenuController : MonoBehaviour
{
    //The py that was chosen in the main menu
    public static string SelectedPyName;
    public static int selectedPyId;
}
