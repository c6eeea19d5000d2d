// Stand-in for EZGUI's SpriteText: a text with a character size, colour, anchor and optional wrap
// width. No glyphs are drawn: each character is characterSize wide and each line characterSize
// high, which gives the width (GetWidth) and the corners (TopLeft/BottomRight, in local space).
using System.Collections.Generic;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	/// <summary>Row * 3 + column of the anchor's place (Corner reads it so).</summary>
	public enum Anchor_Pos { Upper_Left = 0, Middle_Center = 4, Middle_Right = 5 }

	public string text = "";
	public float characterSize = 1;
	public Color color = Color.white;
	public Anchor_Pos anchor = Anchor_Pos.Upper_Left;
	/// <summary>With multiline and maxWidth above 0, lines wrap at word breaks to fit maxWidth.</summary>
	public bool multiline = true;
	public float maxWidth;

	public string Text
	{
		get { return text ?? ""; }
		set { text = value ?? ""; }
	}

	public void SetCharacterSize(float size) { characterSize = size; }
	public void SetColor(Color newColor) { color = newColor; }

	/// <summary>Width the string would take in this text: its longest line.</summary>
	public float GetWidth(string s)
	{
		float width = 0;
		foreach (string line in Lines(s)) width = Mathf.Max(width, line.Length * characterSize);
		return width;
	}

	public Vector3 TopLeft { get { return Corner(anchor, GetWidth(Text), Lines(Text).Count * characterSize, true); } }
	public Vector3 BottomRight { get { return Corner(anchor, GetWidth(Text), Lines(Text).Count * characterSize, false); } }
	public Vector3 GetCenterPoint() { return (TopLeft + BottomRight) * 0.5f; }

	/// <summary>A corner of a width x height box placed by its anchor at the local origin.</summary>
	internal static Vector3 Corner(Anchor_Pos anchor, float width, float height, bool topLeft)
	{
		float left = 0f - width * ((int)anchor % 3) * 0.5f;
		float top = height * ((int)anchor / 3) * 0.5f;
		return topLeft ? new Vector3(left, top, 0) : new Vector3(left + width, top - height, 0);
	}

	List<string> Lines(string s)
	{
		List<string> lines = new List<string>();
		foreach (string paragraph in (s ?? "").Split('\n'))
		{
			if (!multiline || maxWidth <= 0 || characterSize <= 0) { lines.Add(paragraph); continue; }
			string line = "";
			foreach (string word in paragraph.Split(' '))
			{
				string longer = line.Length == 0 ? word : line + " " + word;
				if (line.Length > 0 && longer.Length * characterSize > maxWidth)
				{
					lines.Add(line);
					line = word;
				}
				else line = longer;
			}
			lines.Add(line);
		}
		return lines;
	}
}
