/*
 * Maps the type tag in a settings row to one of four document property classes, passing the
 * setting code, users and whole row to its constructor unchanged.
 */
using LanvoNo.SmartBudget.KSCommon;
namespace LanvoNo.SmartBudget.Classes
{
	public sealed class DocPropertyFactory
	{
		public static LanvoNo.SmartBudget.Interfaces.IDocumentProperty CreateProperty(string settingCode, DocumentSettingsUsers users, string[] property)
		{
			LanvoNo.SmartBudget.Interfaces.IDocumentProperty prop = null;
			// The type tag is read from index 2, so the row must have at least three elements;
			// matching is exact and case-sensitive.
			switch (property[2])
			{
				case "NUMERIC":
				case "DATETIME":
				case "DIRPATH":
				case "SMALLINT":
				case "INT":
				case "VARCHAR":
				case "BIT":
				case "MCASE":
				case "CASE":
					prop = new DocPropertySimple(settingCode, users, property);
					break;
				case "REFER":
				case "SINGLE_REFER":
				case "REFER_02":
				case "LIMIT":
				case "REFER_01":
					prop = new DocPropertyRefer(settingCode, users, property);
					break;
				case "OPERATION":
					prop = new DocPropertyOper(settingCode, users, property);
					break;
				case "FMT_PRIM":
					prop = new DocPropertyFmtPrim(settingCode, users, property);
					break;
				// Unknown tags are only logged, so the method returns null and callers must check
				// for it.
				default:
					ClientLogger.Error(string.Format("Объект типа {0} не поддерживается", property[2]));
					break;
			}
			return prop;
		}

	}
}
