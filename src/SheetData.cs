/*
 * Plain fields that CharacterSheet.SetData copies into its UI elements.
 */
using UnityEngine;

public class SheetData  {
    public Sprite Image;
    public string Name;
    public string Description;
    public string HP;
    public string AtkSpeed;
    public string Damage;
    public string Type;
    public string Traits;
}
