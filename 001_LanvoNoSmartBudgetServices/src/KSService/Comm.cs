/*
 * Provides the string helpers used when printing reports: cutting out a bracketed group, putting
 * settings values into a template, evaluating nested ЕСЛИ expressions, and formatting dates and
 * money amounts. rekEsli drives the expression path: it finds each call with grabFunc, splits its
 * arguments with SplitArgs, judges the condition with IsTrue and recurses into every argument.
 * summaprop1 writes an amount as rubles and kopecks, in words through NumberInWords, TriadInWords
 * and Plural, which index the static word tables. The tables are read-only and no method keeps
 * state between calls.
 */
using System;
using System.Data;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace KSService.Lib
{
    /// <summary>
    /// Строковые функции печати отчетов и документов. Экземпляр - объект расширения XSLT (urn:my-functions).
    /// </summary>
    public class Comm
    {
        /// <summary>
        /// Genitive month names, indexed by month number minus one.
        /// </summary>
        private static readonly string[] m_monthsGenitive = { "января", "февраля", "марта", "апреля", "мая", "июня",
            "июля", "августа", "сентября", "октября", "ноября", "декабря" };
        /// <summary>
        /// Words for 0–19, indexed by value, so 11–19 are whole words here; index 0 is empty so a
        /// zero digit adds nothing.
        /// </summary>
        private static readonly string[] m_units = { "", "один", "два", "три", "четыре", "пять", "шесть", "семь", "восемь", "девять",
            "десять", "одиннадцать", "двенадцать", "тринадцать", "четырнадцать", "пятнадцать", "шестнадцать", "семнадцать",
            "восемнадцать", "девятнадцать" };
        /// <summary>
        /// Indexed by the tens digit; entries 0 and 1 stay empty because values below 20 come from
        /// m_units.
        /// </summary>
        private static readonly string[] m_tens = { "", "", "двадцать", "тридцать", "сорок", "пятьдесят", "шестьдесят", "семьдесят",
            "восемьдесят", "девяносто" };
        private static readonly string[] m_hundreds = { "", "сто", "двести", "триста", "четыреста", "пятьсот", "шестьсот", "семьсот",
            "восемьсот", "девятьсот" };
        // разряды (тысячи, миллионы, миллиарды) в формах для 1, 2-4, 5-0
        private static readonly string[,] m_orders = { { "", "", "" }, { "тысяча", "тысячи", "тысяч" },
            { "миллион", "миллиона", "миллионов" }, { "миллиард", "миллиарда", "миллиардов" } };

        public Comm()
        {
        }

        /// <summary>
        /// Первая группа в скобках open..close (со скобками) после имени функции func (пустое - с начала строки);
        /// не найдена - def
        /// </summary>
        public static string grabFunc(string text, string func, char open, char close, string def)
        {
            if (text == null)
                return def;
            int start = 0;
            if (!string.IsNullOrEmpty(func))
            {
                // Only the first case-insensitive occurrence of func counts, and the bracket
                // search starts just after the name.
                start = text.IndexOf(func, StringComparison.OrdinalIgnoreCase);
                if (start < 0)
                    return def;
                start += func.Length;
            }
            // The first open character from there begins the group, even if other text lies
            // between it and the name.
            int begin = text.IndexOf(open, start);
            if (begin < 0)
                return def;
            // Depth counts nested brackets and drops only on a close character; brackets inside
            // double quotes are ignored. When depth returns to zero the group is returned with its
            // brackets: in "X ЕСЛИ(a;(b);c) y" with func ЕСЛИ that is "(a;(b);c)".
            int depth = 0;
            bool quoted = false;
            for (int i = begin; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '"')
                    quoted = !quoted;
                else if (quoted)
                    continue;
                else if (c == open)
                    depth++;
                else if (c == close && --depth == 0)
                    return text.Substring(begin, i - begin + 1);
            }
            return def;
        }

        /// <summary>
        /// Подстановка настроек: [Nastr] заменяется значением Value строки таблицы c_nastr
        /// </summary>
        public static string replParam(string template, DataTable nastr)
        {
            if (template == null || nastr == null)
                return template;
            foreach (DataRow row in nastr.Rows)
            {
                // A DBNull name prints as empty and is skipped, as is a blank one.
                string name = row["Nastr"].ToString().Trim();
                if (name == "")
                    continue;
                // Rows are applied in table order to the already updated template, so a value that
                // contains a later row's [Name] is expanded too; a DBNull value removes the token.
                template = replaceCsIS(template, "[" + name + "]", row["Value"] == DBNull.Value ? "" : row["Value"].ToString().Trim());
            }
            return template;
        }

        /// <summary>
        /// Вычисление вложенных ЕСЛИ(условие sep да sep нет); условие: a=b, a&lt;&gt;b, a&gt;b, a&lt;b, a&gt;=b, a&lt;=b
        /// или значение (истина - не пустое и не 0)
        /// </summary>
        public static string rekEsli(string expr, char sep)
        {
            if (expr == null)
                return null;
            int pos;
            // Each pass rewrites the leftmost ЕСЛИ( call, with nested calls resolved by recursion,
            // until none is left. With sep ';', "Итог: ЕСЛИ(1>0;да;нет)" becomes "Итог: да".
            while ((pos = expr.IndexOf("ЕСЛИ(", StringComparison.OrdinalIgnoreCase)) >= 0)
            {
                string group = grabFunc(expr.Substring(pos), "ЕСЛИ", '(', ')', null);
                // An unbalanced call stops the loop and leaves the rest of the text as it is.
                if (group == null)
                    break;
                string[] args = SplitArgs(group.Substring(1, group.Length - 2), sep);
                string value = "";
                // Fewer than two arguments give an empty value, and so does a false condition with
                // no else branch.
                if (args.Length > 1)
                    value = IsTrue(rekEsli(args[0], sep)) ? rekEsli(args[1], sep).Trim() : (args.Length > 2 ? rekEsli(args[2], sep).Trim() : "");
                // The call spans the four characters of the name plus the group; grabFunc finds
                // the group right after the name because the substring starts at pos.
                expr = expr.Substring(0, pos) + value + expr.Substring(pos + "ЕСЛИ".Length + group.Length);
            }
            return expr.Trim();
        }

        /// <summary>
        /// Дата документа: 05.12.26 / 05.12.2026 или 05 декабря 26 г. / 05 декабря 2026 г.
        /// </summary>
        public static object dateprop1(DateTime date, bool longYear, bool monthAsWord)
        {
            string year = longYear ? date.ToString("yyyy") : date.ToString("yy");
            if (monthAsWord)
                return string.Format("{0:00} {1} {2} г.", date.Day, m_monthsGenitive[date.Month - 1], year);
            return string.Format("{0:00}.{1:00}.{2}", date.Day, date.Month, year);
        }

        /// <summary>
        /// Сумма прописью (Сто двадцать три рубля 05 копеек) или цифрами (123-05, целая - 123=);
        /// padKop - копейки двумя цифрами, sumSign - отрицательная сумма со знаком
        /// </summary>
        public static object summaprop1(double summa, bool inWords, bool padKop, bool sumSign)
        {
            // The explicit double-to-decimal conversion throws OverflowException for NaN,
            // infinities and values beyond decimal range; Math.Round on decimal rounds midpoints
            // to even.
            decimal value = Math.Round((decimal)summa, 2);
            // Without sumSign a negative amount prints as its absolute value.
            bool negative = sumSign && value < 0;
            value = Math.Abs(value);
            long rub = (long)Math.Truncate(value);
            // This is exact because the value has at most two decimals: 123.05 gives rub 123 and
            // kop 5.
            int kop = (int)((value - rub) * 100);

            // In digit form with sumSign, -7.5 gives "-7-50".
            if (!inWords)
                return (negative ? "-" : "") + (kop == 0 ? rub + "=" : string.Format("{0}-{1:00}", rub, kop));

            // NumberInWords returns an empty string for zero, so zero rubles are spelled out here.
            string words = rub == 0 ? "ноль" : NumberInWords(rub);
            words = (negative ? "минус " : "") + words;
            // Capitalises the first letter, which is that of "минус" when the amount is negative.
            words = char.ToUpper(words[0]) + words.Substring(1);
            // 21.02 without padKop gives "Двадцать один рубль 2 копейки"; rubles use masculine
            // forms, and only thousands take the feminine.
            return string.Format("{0} {1} {2} {3}", words, Plural(rub, "рубль", "рубля", "рублей"),
                padKop ? kop.ToString("00") : kop.ToString(), Plural(kop, "копейка", "копейки", "копеек"));
        }

        /// <summary>
        /// Замена без учета регистра
        /// </summary>
        public static string replaceCsIS(string text, string oldValue, string newValue)
        {
            // An empty oldValue would match at every position, so both it and empty text return
            // text unchanged.
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(oldValue))
                return text;
            // The pattern is escaped so it matches literally, and doubling "$" keeps substitution
            // tokens in newValue as plain text; a null newValue deletes each match.
            return Regex.Replace(text, Regex.Escape(oldValue), (newValue ?? "").Replace("$", "$$"), RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Splits at sep only at bracket depth zero and outside double quotes, and the quotes stay
        /// in the pieces: with ';', a&gt;1;(x;y);"p;q" gives a&gt;1, (x;y) and "p;q".
        /// </summary>
        private static string[] SplitArgs(string text, char sep)
        {
            System.Collections.Generic.List<string> args = new System.Collections.Generic.List<string>();
            int depth = 0, start = 0;
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '"')
                    quoted = !quoted;
                else if (quoted)
                    continue;
                else if (c == '(')
                    depth++;
                else if (c == ')')
                    depth--;
                else if (c == sep && depth == 0)
                {
                    args.Add(text.Substring(start, i - start));
                    start = i + 1;
                }
            }
            // The tail is always added, so n top-level separators give n + 1 pieces and empty text
            // gives one empty piece.
            args.Add(text.Substring(start));
            return args.ToArray();
        }

        private static bool IsTrue(string condition)
        {
            // Two-character operators are tried first so that a>=b is not split at > or =; the
            // first operator in this order found outside quotes wins, not the leftmost one.
            foreach (string op in new string[] { "<>", ">=", "<=", "=", ">", "<" })
            {
                int pos = IndexOutsideQuotes(condition, op);
                if (pos < 0)
                    continue;
                string a = Unquote(condition.Substring(0, pos)), b = Unquote(condition.Substring(pos + op.Length));
                double x, y;
                // Both sides are compared as numbers only when both parse in invariant culture,
                // otherwise as case-insensitive ordinal strings: "10" > 9 is true, while 10 > 9a
                // is false.
                int cmp = double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                    && double.TryParse(b, NumberStyles.Float, CultureInfo.InvariantCulture, out y)
                    ? x.CompareTo(y) : string.Compare(a, b, StringComparison.OrdinalIgnoreCase);
                switch (op)
                {
                    case "<>": return cmp != 0;
                    case ">=": return cmp >= 0;
                    case "<=": return cmp <= 0;
                    case "=": return cmp == 0;
                    case ">": return cmp > 0;
                    default: return cmp < 0;
                }
            }
            // With no operator, the trimmed and unquoted value is false only when it is empty, "0"
            // or "false" in any case; "0.0" counts as true.
            string v = Unquote(condition);
            return v != "" && v != "0" && !v.Equals("false", StringComparison.OrdinalIgnoreCase);
        }

        private static int IndexOutsideQuotes(string text, string op)
        {
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '"')
                    quoted = !quoted;
                else if (!quoted && string.CompareOrdinal(text, i, op, 0, op.Length) == 0)
                    return i;
            }
            return -1;
        }

        private static string Unquote(string text)
        {
            text = text.Trim();
            // Removes one pair of enclosing quotes only; a lone quote character stays.
            if (text.Length > 1 && text[0] == '"' && text[text.Length - 1] == '"')
                text = text.Substring(1, text.Length - 2);
            return text;
        }

        private static string NumberInWords(long number)
        {
            StringBuilder result = new StringBuilder();
            // Goes through the groups from billions (order 3) down to units; a zero group adds no
            // words.
            for (int order = 3; order >= 0; order--)
            {
                long divisor = (long)Math.Pow(1000, order);
                int triad = (int)(number / divisor % 1000);
                if (triad == 0)
                    continue;
                // Thousands take the feminine forms, so 2000 gives "две тысячи"; 2 021 005 gives
                // "два миллиона двадцать одна тысяча пять".
                result.Append(TriadInWords(triad, order == 1)).Append(' ');
                if (order > 0)
                    result.Append(Plural(triad, m_orders[order, 0], m_orders[order, 1], m_orders[order, 2])).Append(' ');
            }
            // Collapses the double spaces left by empty hundreds or tens parts, for example in
            // 101.
            return Regex.Replace(result.ToString().Trim(), " +", " ");
        }

        private static string TriadInWords(int triad, bool feminine)
        {
            // A remainder under 20 is taken whole from m_units, otherwise only the last digit: 315
            // gives триста пятнадцать, and 342 gives триста сорок два.
            int units = triad % 100 < 20 ? triad % 100 : triad % 10;
            string unitWord = m_units[units];
            // Only units 1 and 2 change gender; for 11 and 12 units holds 11 and 12, so those
            // words stay unchanged.
            if (feminine && units == 1)
                unitWord = "одна";
            else if (feminine && units == 2)
                unitWord = "две";
            return string.Format("{0} {1} {2}", m_hundreds[triad / 100], triad % 100 < 20 ? "" : m_tens[triad % 100 / 10], unitWord).Trim();
        }

        private static string Plural(long number, string one, string few, string many)
        {
            // Chooses the Russian plural from the last two digits: 11–19 take many, otherwise a
            // last digit of 1 takes one and 2–4 take few. So 112 gives many, 22 few and 101 one.
            long n = number % 100;
            if (n >= 11 && n <= 19)
                return many;
            switch (n % 10)
            {
                case 1: return one;
                case 2:
                case 3:
                case 4: return few;
                default: return many;
            }
        }
    }
}
