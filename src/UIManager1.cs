using UnityEngine;

public class UIManager1 : MonoBehaviour
{
    // The weapon chosen in the weapon dialog: the index of the fire button that stays shown.
    public int currentWeaponInDialog;
}
