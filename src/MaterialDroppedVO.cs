/*
 * Holds how many of each blueprint piece and material is held, one public int per kind, all zero
 * on a new object; [Serializable] lets these fields be serialized with the object that contains
 * them.
 */
using System;

/// <summary>
/// East-world building materials and blueprint pieces the player holds.
/// </summary>
[Serializable]
public class MaterialDroppedVO
{
	/// <summary>
	/// Pieces 1 to 6 are separate fields, each read and written by its own name.
	/// </summary>
	public int m_numBlueprintPiece1;
	public int m_numBlueprintPiece2;
	public int m_numBlueprintPiece3;
	public int m_numBlueprintPiece4;
	public int m_numBlueprintPiece5;
	public int m_numBlueprintPiece6;
	public int m_numMaterialColorfulGlass;
	public int m_numMaterialFluid;
	public int m_numMaterialHair;
	public int m_numMaterialJade;
	public int m_numMaterialJewel;
	public int m_numMaterialMetal;
	public int m_numMaterialNanmu;
	public int m_numMaterialPaintBlack;
	public int m_numMaterialPaintBlue;
	public int m_numMaterialPaintRed;
	public int m_numMaterialPaintWhite;
	public int m_numMaterialPaintYellow;
	public int m_numMaterialRock;
	public int m_numMaterialSucker;
	public int m_numMaterialWood;
}
