/*
 * Turns an argument array into named values and unnamed values, once, in the constructor. Each
 * argument is split on a leading dash, double dash or slash and on an equals sign or colon. A name
 * with no value in the same argument takes the next plain argument as its value, or null if
 * another name or the end comes first. Quotes around values are stripped. Lookups afterwards are
 * read-only.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Collections.Specialized;


namespace Commons.CommandLineUtils
{
    public class CommandLineParser : ICommandLineParser
    {
        /// <summary>
        /// Holds named arguments. StringDictionary compares keys case-insensitively, so "-Out" and
        /// "-out" are the same name, and the first value given for a name is kept.
        /// </summary>
        private StringDictionary values;

        private IList<string> namelessValues;

        public CommandLineParser(string[] args)
        {
            values = new StringDictionary();
            namelessValues = new List<string>();


            parseArguments(args);
        }

        private void parseArguments(string[] args)
        {
            // Splits "--out=x.txt" into ["", "out", "x.txt"], "/v" into ["", "v"], and "file" into
            // ["file"]; the part count picks the case below.
            Regex splitter = new Regex(@"^-{1,2}|^/|=|:", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            // Strips one optional quote from each end, so "'a b'" becomes a b.
            Regex remover = new Regex(@"^['""]?(.*?)['""]?$", RegexOptions.IgnoreCase | RegexOptions.Compiled);

            string currentName = null;
            string[] splitterResult;
            foreach (string arg in args)
            {
                // A limit of 3 keeps later separators in the value: "-a=b=c" gives ["", "a",
                // "b=c"].
                splitterResult = splitter.Split(arg, 3);

                switch (splitterResult.Length)
                {
                    // A plain argument is the pending name's value if a name is waiting, otherwise
                    // it is unnamed.
                    case 1:
                        splitterResult[0] = remover.Replace(splitterResult[0], "$1");
                        if (currentName != null)
                        {
                            if (!values.ContainsKey(currentName))
                            {
                                values.Add(currentName, splitterResult[0]);
                            }
                            currentName = null;
                        }
                        else
                        {
                            namelessValues.Add(splitterResult[0]);
                        }
                        break;
                    // A name alone: any earlier name still waiting is recorded as a flag with a
                    // null value, then this one waits for a value.
                    case 2:
                        if (currentName != null)
                        {
                            if (!values.ContainsKey(currentName))
                                values.Add(currentName, null);
                        }
                        currentName = splitterResult[1];
                        break;
                    // Name and value in one argument; the value is recorded at once and nothing is
                    // left waiting.
                    case 3:
                        if (currentName != null)
                        {
                            if (!values.ContainsKey(currentName))
                                values.Add(currentName, null);
                        }
                        currentName = splitterResult[1];
                        if (!values.ContainsKey(currentName))
                        {
                            splitterResult[2] = remover.Replace(splitterResult[2], "$1");
                            values.Add(currentName, splitterResult[2]);
                        }
                        currentName = null;
                        break;
                    default:
                        //Cannot happen
                        break;
                }
            }
            // A name given as the last argument becomes a flag with a null value.
            if (currentName != null && !values.ContainsKey(currentName))
            {
                values.Add(currentName, null);
            }
        }
        public IList<string> NamelessValues
        {
            get
            {
                // The wrapper shares the parser's list rather than copying it, so callers cannot
                // add to it.
                return new System.Collections.ObjectModel.ReadOnlyCollection<string>(namelessValues);
            }
        }
        public bool IsDefined(string key)
        {
            return values.ContainsKey(StringUtils.Default(key));
        }


        public bool HasValue(string key)
        {
            // A flag given with no value is defined but has no value.
            return IsDefined(key) && values[key] != null;
        }

        /// <summary>
        /// Returns null both for an undefined name and for a name given without a value.
        /// </summary>
        public string this[string key]
        {
            get
            {
                if (HasValue(key))
                    return values[key];
                else
                    return null;
            }
        }
    }
}
