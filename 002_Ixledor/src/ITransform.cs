/// <summary>
/// Maps a CurvePoint2 to another, given a BigNumber and a Scalar.
/// </summary>
internal interface ITransform
{
	CurvePoint2 Transform(CurvePoint2 p0, BigNumber p1, Scalar p2);
}
