/*
 * Holds a settable row and column pair as a product feature whose feature code is always 0.
 */
using System.Runtime.CompilerServices;
sealed class Position : ProductFeature {
	private int row;
	private int column;

	public Position() {
	}

	public int GetRow() {
		return row;
	}

	public void SetRow(int value) {
		row = value;
	}

	public int GetColumn() {
		return column;
	}

	public void SetColumn(int value) {
		column = value;
	}

	[SpecialName]
	public override byte GetFeatureCode() {
		return 0;
	}
}
