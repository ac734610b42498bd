/*
 * Expands a comma-separated list of numbers and inclusive ranges, such as "5,1-3,2", into a sorted
 * array of distinct integers. The array is checked against Min and Max. The constructor trims
 * stray whitespace, commas and hyphens from the ends of the input. Parse handles each comma
 * section as a single number or a low-high pair. Any malformed part raises
 * InvalidOperationException. The static overloads build a parser and call Parse in one step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace NETCommon
{
    /// <summary>
    /// Parser tool to parse a range string
    /// </summary>
    public class RangeParser
    {
        /// <summary>
        /// create an instance
        /// </summary>
        /// <param name="input"></param>
        public RangeParser(string input)
        {
            // The trims are applied in sequence. For example, " ,1-3,5-, " becomes "1-3,5" after
            // the spaces, then the commas and then the hyphen are stripped. A leading hyphen is
            // removed the same way, so negative values cannot be written. A null input throws at
            // the first Trim.
            this.input = input.Trim().Trim(new char[] { ',' }).Trim(new char[] { '-' }).Trim().Trim(new char[] { ',' });
        }

        /// <summary>
        /// create an instance
        /// </summary>
        public RangeParser()
            : this(string.Empty)
        { }

        /// <summary>
        /// parse the range into int[]
        /// </summary>
        /// <returns></returns>
        public int[] Parse()
        {
            // Empty input, including the parameterless constructor's default, is rejected rather
            // than yielding an empty array.
            if (string.IsNullOrEmpty(input)) throw new InvalidOperationException();
            string[] sections = input.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            List<int> result = new List<int>();
            int i = 0;
            for (i = 0; i < sections.Length; ++i)
            {
                string section = sections[i].Trim();
                // Section "  " trims to "", which IsNumeric accepts; TryParse then fails and the
                // exception is thrown. Digit strings too large for int also fail here.
                if (IsNumeric(section))
                {
                    //  single number
                    int pk = 0;
                    if (int.TryParse(section, NumberStyles.Integer, CultureInfo.InvariantCulture, out pk))
                    { if (!result.Contains(pk)) result.Add(pk); }
                    else throw new InvalidOperationException();
                }
                else
                {
                    //  range
                    string[] rs = section.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                    // RemoveEmptyEntries collapses repeated hyphens, so "1--3" is read as the
                    // range 1 to 3. "1-2-3" has three parts and is rejected.
                    if (rs.Length != 2) throw new InvalidOperationException();
                    string spk1 = rs[0].Trim();
                    string spk2 = rs[1].Trim();
                    if (!IsNumeric(spk1) || !IsNumeric(spk2)) throw new InvalidOperationException();
                    //  convert
                    int pk1 = 0;
                    int pk2 = 0;
                    if (!int.TryParse(spk1, NumberStyles.Integer, CultureInfo.InvariantCulture, out pk1)) throw new InvalidOperationException();
                    if (!int.TryParse(spk2, NumberStyles.Integer, CultureInfo.InvariantCulture, out pk2)) throw new InvalidOperationException();
                    // Ranges must be ascending; "3-1" throws, while "3-3" yields just 3.
                    if (pk1 > pk2) throw new InvalidOperationException();
                    //  fill
                    for (int j = pk1; j <= pk2; ++j)
                    {
                        // Duplicates across sections are skipped, so "1-3,2" gives 1,2,3 once
                        // each.
                        if (!result.Contains(j))
                            result.Add(j);
                    }
                }
            }//for each section
            // Bounds are checked after all sections are expanded, so one out-of-range value fails
            // the whole parse. With the defaults, "0,2" throws because 0 is below Min 1.
            foreach (int pk in result)
            {
                if (pk < min) throw new InvalidOperationException();
                if (max != -1 && pk > max) throw new InvalidOperationException();
            }
            //  return
            result.Sort();
            return result.ToArray();
        }

        /// <summary>
        /// Accepts only ASCII digits, so a sign, space or decimal point makes a section
        /// non-numeric. An empty string passes.
        /// </summary>
        private static bool IsNumeric(string input)
        {
            foreach (char c in input)
                if (c < '0' || c > '9') return false;
            return true;
        }

        private string input = string.Empty;
        /// <summary>
        /// -1 means no upper bound.
        /// </summary>
        private int max = -1;
        private int min = 1;

        /// <summary>
        /// minimum value
        /// </summary>
        public int Min
        {
            get { return min; }
            set
            {
                if (value < 0) throw new ArgumentOutOfRangeException("Min");
                // Min may not exceed an already set upper bound.
                if (max != -1 && value > max) throw new ArgumentOutOfRangeException("Min");
                min = value;
            }
        }

        /// <summary>
        /// maximum value
        /// </summary>
        public int Max
        {
            get { return max; }
            set
            { if (value < min && value > 0) throw new ArgumentOutOfRangeException("Max"); max = value; }
        }

        /// <summary>
        /// Quick parse
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static int[] Parse(string input)
        {
            RangeParser parser = new RangeParser(input);
            return parser.Parse();
        }

        /// <summary>
        /// Quick parse with min and max
        /// </summary>
        /// <param name="input"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public static int[] Parse(string input, int min, int max)
        {
            // Writes the fields directly, so the checks in the Min and Max setters are not applied
            // to these arguments.
            return new RangeParser(input) { min = min, max = max }.Parse();
        }

    }
}
