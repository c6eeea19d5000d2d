/*
 * Serializable data for one powerup: id, title, description, price and type.
 */
using UnityEngine;

[System.Serializable]
public class PowerupDefinition {
	public int id;
	public string title;
	public string description;
	public int price;
	public PowerupType type;
}
