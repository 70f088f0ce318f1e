using System;

public class PathBuilder
{
	static readonly string itemRootPath = "img/item/";
	static readonly string cafeItemRootPath = "img/cafe/";
	static readonly string friendRootPath = "img/friend/";
	static readonly string matRootPath = "img/material/";
	static readonly string facilitesRootPath = "img/facility/";
	static readonly string menuRootPath = "img/menu/";

	/// <summary>
	/// itemOption, type을 위해 상수 경로 문자열을 리턴
	/// </summary>
	public static string BuildPath(ItemOption option, ItemType type)
	{
		// Paths are Resources-relative with no extension. Example: BuildPath(CafeType.Cafe0) gives
		// "img/cafe/Cafe0".
		return string.Format(itemRootPath + option.ToString() + "/" + type.ToString());
	}

	/// <summary>
	/// type을 위해 상수 경로 문자열을 리턴
	/// </summary>
	public static string BuildPath(CafeType type)
	{
		return string.Format(cafeItemRootPath + type.ToString());
	}

	public static string BuildPath(FriendType type)
	{
		return string.Format(friendRootPath + "base/" + type.ToString());
	}

	public static string BuildPath(FriendType type, string folder)
	{
		// folder is joined as given, so it must end with a slash. ver follows the type name
		// directly.
		return string.Format(friendRootPath + folder + type.ToString());
	}

	public static string BuildPath(FriendType type, string folder, string ver)
	{
		return string.Format(friendRootPath + folder + type.ToString() + ver);
	}

	/// <summary>
	/// MaterialType을 위해 상수 경로 문자열 리턴
	/// </summary>
	public static string BuildPath(MaterialType type, string root)
	{
		// string.Format gets no arguments, so a brace in root, folder or cafe throws
		// FormatException.
		return string.Format(matRootPath + root + "/" + type.ToString());
	}

	/// <summary>
	/// FacilityType을 위해 상수 경로 문자열 리턴
	/// </summary>
	public static string BuildPath(FacilityType type)
	{
		return string.Format(facilitesRootPath + type.ToString());
	}

	/// <summary>
	/// FacilityType을 위해 상수 경로 문자열 리턴
	/// </summary>
	public static string BuildPath(FacilityType type, string cafe)
	{
		// Shop images use the lower-case name. Example: Bg00 with cafe "Cafe0" gives
		// "img/cafe/Cafe0/shop/bg00".
		return string.Format(cafeItemRootPath + cafe + "/shop/" + type.ToString().ToLower());
	}

	public static string BuildPath(MenuType type)
	{
		return string.Format(menuRootPath + type.ToString());
	}
}
