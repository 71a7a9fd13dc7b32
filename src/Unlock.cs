/*
 * Data for one upgrade: its ID and cost, an optional prerequisite given by ID, display text, icon,
 * accent colour and optional powerup details.
 */
using UnityEngine;
using UnityEngine.UI;

public class Unlock : MonoBehaviour
{
    public int id, cost;
    public bool requiresPreviousUpgrade;
    public int requiresPreviousID;

    public string title, description;
    public Sprite icon;

    public Color accentColor = Color.white;

    [Header("Powerup")]
    public bool isPowerup = false;
    public int powerupID;
    public Sprite powerupBgSprite;
}
