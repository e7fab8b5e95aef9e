using System.Collections;

internal class ResXAssemblyInfo
{
	internal static Hashtable Table;
}
