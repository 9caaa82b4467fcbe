// Stand-in for the minimap asset's item: the component that shows its object on the minimap.
using UnityEngine;

public class bl_MiniMapItem : MonoBehaviour
{
    public void DestroyItem(bool immediate)
    {
        Destroy(this);
    }
}
