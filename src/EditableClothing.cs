using UnityEngine;

public class EditableClothing : MonoBehaviour
{
    public int id;
    public AttachmentType type;
    public AttachmentRarity rarity;
    public Material replacementMaterial;

    public int cost;
    public string displayName;

    public bool excludeHat;
    public bool excludeTorso;
    public bool excludeAccessory;

#if UNITY_EDITOR
    [Multiline(2)]
#endif
    [HideInInspector, SerializeField]
    public string description;
}
