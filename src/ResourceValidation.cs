/*
 * Hooks an icon check into ConfigValidation. GetActions maps IconAttribute to IconAction, which
 * warns when the prefab named by the first segment of an icon path has no file with a
 * case-sensitive name match.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dravonix;

public class ResourceValidation : ConfigValidation
{
	public ResourceValidation()
	{
	}

	protected override Dictionary<Type, ResAction> GetActions()
	{
		var actions = new Dictionary<Type, ResAction>();
		actions[typeof(IconAttribute)] = new ResAction(this.IconAction);
		return actions;
	}

	public void IconAction(ValidateAttribute attribute, string path, object value)
	{
		IconAttribute iconAtt = attribute as IconAttribute;
		// With ignoreNonset, a null or empty value is accepted without any check.
		if(iconAtt != null && iconAtt.ignoreNonset && string.IsNullOrEmpty(value as string))
		{
			return;
		}
		if(value is string && (string)value != "Game/Player")
		{
			string iconURL = (string)value;
			string[] split = iconURL.Split('/');
			// Only values containing a slash are checked. For example, Items/Sword looks up the
			// prefab file for Items, and the literal Game/Player is never checked.
			if(split.Length >= 2)
			{
				string prefabPath = AppConfig.path.GetPrefabFile(split[0]);
				if(FileUtils.FindCaseSensitiveName(prefabPath) != Path.GetFileName(prefabPath))
				{
					Warning("找不到图标文件"+prefabPath, path, iconURL);
				}
			}
		}
	}
}
