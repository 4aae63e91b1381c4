/// <summary>
/// Curves of an ease (see Easing): Linear, In/Out/InOut/OutIn polynomials, a back (overshoot)
/// curve and elastic curves whose overshoot is big, small or tiny.
/// </summary>
public enum EasingType
{
	Linear,
	InQuadratic,
	InCubic,
	InQuintic,
	OutCubic,
	OutQuartic,
	OutQuintic,
	InOutCubic,
	InOutQuintic,
	OutInCubic,
	OutBackQuartic,
	InElasticBig,
	OutElasticBig,
	OutElasticSmall,
	OutElasticTiny
}
