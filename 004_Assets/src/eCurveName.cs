/// <summary>
/// Procedural link curves of the animations; the value picks the match-target data of the link.
/// </summary>
public enum eCurveName
{
	PROC_LINK_CUST_0 = 0,
}
