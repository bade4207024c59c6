/*
 * Chooses a parser from the first two letters of the file's extension, upper-cased so that case
 * does not matter.
 */
using System;
using System.IO;
using LanvoNo.SmartBudget.Interfaces;

namespace LanvoNo.SmartBudget.Classes
{
  public class ParserBuilder
  {
    public static IParser GetParser(string fileName)
    {
      if (String.IsNullOrWhiteSpace(fileName))
        throw new ArgumentNullException("fileName", "Имя файла не инициализировано или пустое");

      var efile = new FileInfo(fileName);
      var ext = efile.Extension.Trim('.');
      // For "a.pp1" the trimmed extension is "pp1", which gives the key "PP". An extension shorter
      // than two characters gives an empty key.
      var s = ext.Length >= 2 ? ext.Substring(0, 2).ToUpper() : String.Empty;

      switch (s)
      {
        case "PP":
        case "PF":
        case "RP":
          return new PaymentOrderParser(fileName);
        case "ZS":
          return new MoneyOrderParser(fileName);
      }

      // Any key not listed above yields null instead of an exception.
      return null;
    }
  }
}
