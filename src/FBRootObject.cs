/// <summary>
/// The root of the Facebook friends data for the Facebook fighters list; only declared, as nothing reads it.
/// </summary>
public class FBRootObject
{
}
