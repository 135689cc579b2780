/*
 * Turns letter template text into a tree of resolvers: literal runs become ConstantText, and
 * bracketed expressions become variable, conditional, modified or iterated resolvers bound to a
 * Document. DelegateLettreVariableResolver keeps four case-insensitive registries, for variables,
 * conditions, modificators and counters, which are filled through its Add methods before Resolve
 * is called. Resolve hands the text to BuildResolver, which splits it into parts; BuildPart
 * classifies each bracketed part, and the Get methods look up names. Quoted branches recurse back
 * into BuildResolver or BuildPart, so expressions can nest.
 */
using System;

using Commons;
using ZENBELIO.Data.Managers.Lettres;

namespace ZENBELIO.Documents.Managers.Lettres
{
    #region Classes

    public class ConstantText : IAppliedVariableResolver
    {
        private readonly String _text;

        public ConstantText(String text)
        {
            // Null becomes empty, and list markers become bullets: "**a" turns into "    *a" and
            // then "    • a", while "*a" becomes "• a". The double form must be replaced first, or
            // it would turn into two bullets.
            _text = (text ?? String.Empty).Replace("**", "    *").Replace("*", "• ");
        }

        public String Text
        {
            get { return _text; }
        }

        protected void OnTextChanged()
        {
            TextChanged.Raise(this);
        }

        #region Events

        public event EventHandler TextChanged;

        #endregion
    }

    public class DelegateLettreVariableResolver : ILettreVariableResolver, IConfigurableLettreVariableResolver
    {
        #region Members

        private readonly IGetValueVariableFactory _getValueFactory;
        private readonly System.Collections.Generic.Dictionary<String, IVariable> _variables;
        private readonly System.Collections.Generic.Dictionary<String, ICondition> _conditions;
        private readonly System.Collections.Generic.Dictionary<String, IModificator> _modificators;
        private readonly System.Collections.Generic.Dictionary<String, ICounter> _counters;

        #endregion

        public DelegateLettreVariableResolver(IGetValueVariableFactory getValueFactory)
        {
            // The factory is assigned inside the null check, so a null argument throws before any
            // registry exists.
            if ((_getValueFactory = getValueFactory) == null)
            {
                throw new ArgumentNullException("getValueFactory");
            }

            // Every registry ignores case, so "[Nom]" and "[NOM]" find the same entry.
            _variables = new System.Collections.Generic.Dictionary<String, IVariable>(StringComparer.InvariantCultureIgnoreCase);
            _conditions = new System.Collections.Generic.Dictionary<String, ICondition>(StringComparer.InvariantCultureIgnoreCase);
            _modificators = new System.Collections.Generic.Dictionary<String, IModificator>(StringComparer.InvariantCultureIgnoreCase);
            _counters = new System.Collections.Generic.Dictionary<String, ICounter>(StringComparer.InvariantCultureIgnoreCase);
        }

        public IAppliedVariableResolver Resolve(String text, Document document)
        {
            if (text != null)
            {
                return BuildResolver(text, document);
            }

            return null;
        }

        private IAppliedVariableResolver BuildResolver(String text, Document document)
        {
            // Resolve already filters out null, so this also returns null for an empty template.
            if (String.IsNullOrEmpty(text))
            {
                return null;
            }

            var parts = new System.Collections.Generic.List<IAppliedVariableResolver>();
            while (text.Length > 0)
            {
                if (text[0] != '[')
                {
                    var nextOpen = text.IndexOf('[');

                    if (nextOpen == -1)
                    {
                        parts.Add(new ConstantText(text));
                        text = String.Empty;
                    }
                    else
                    {
                        parts.Add(new ConstantText(text.Substring(0, nextOpen)));
                        text = text.Substring(nextOpen);
                    }
                }
                else
                {
                    // Each pass finds the next '[' and the next ']', and the loop continues while
                    // another '[' opens before the current ']'. For "[a[b]c]x", the first pass
                    // gives 2 and 4, the second gives -1 and 6, so the part is "[a[b]c]".
                    var pos0 = 0;
                    var pos1 = 0;
                    while (pos0 != -1 && pos0 <= pos1)
                    {
                        pos0 = text.IndexOf('[', pos0 + 1);
                        pos1 = text.IndexOf(']', 1 + pos1);
                        if (pos1 == -1)
                        {
                            throw new ArgumentException("malformed variable: Close bracket not found");
                        }
                    }

                    parts.Add(BuildPart(text.Substring(0, pos1 + 1), document));
                    // Whatever follows the matched ']' is parsed again on the next loop pass.
                    text = pos1 == text.Length - 1 ? String.Empty : text.Substring(pos1 + 1);
                }
            }

            // A single part is returned unwrapped. A template made only of constants, including
            // unknown variables kept as literal "[name]", is collapsed into one ConstantText.
            if (parts.Count == 1)
            {
                return parts[0];
            }

            if (parts.TrueForAll(r => r is ConstantText))
            {
                return new ConstantText(new CompositeText(parts).Text);
            }

            return new CompositeText(parts);
        }

        private IAppliedVariableResolver BuildPart(String text, Document document)
        {
            // A part from BuildResolver always starts with '['. This guard matters for the quoted
            // iterator body, whose text may be plain.
            if (text.StartsWith("[") == false || text.EndsWith("]") == false)
            {
                return new ConstantText(text);
            }

            // Level starts at -1, so the outer '[' brings it to 0. Separators are recorded only at
            // depth 0, and the last one of each kind wins. Quote marks do not shield a separator
            // from this scan.
            var level = -1;
            var quest = -1;
            var colon = -1;
            var asteri = -1;
            for (var i = 0; i < text.Length; i++)
            {
                switch (text[i])
                {
                    case '[': level++; break;
                    case ']': level--; break;
                    case '?': if (level == 0) quest = i; break;
                    case ':': if (level == 0) colon = i; break;
                    case '*': if (level == 0) asteri = i; break;
                }
            }

            // A '?' takes precedence, then ':', then '*'. For example, "[Mod:X*Y]" is a
            // modificator applied to the variable "X*Y".
            if (quest >= 1)
            {
                if (colon >= 0 && colon < quest)
                {
                    throw new ArgumentException("malformed conditional variable: ':' found before '?'");
                }
                if (asteri != -1)
                {
                    throw new ArgumentException("malformed conditional variable: '*' found");
                }
                // For "[!Cond?A:B]", the condition name is read from offset 2 to the '?', which
                // gives "Cond".
                var negative = text.Length > 2 && text[1] == '!';
                var condOffset = negative ? 2 : 1;

                // A branch in double quotes is parsed as a whole template. Otherwise it is a
                // variable name. When there is no ':', the false branch is empty and resolves to
                // empty text.
                return new ConditionalResolver(
                              GetCondition(text.Substring(condOffset, quest - condOffset)),
                              text.Substring(quest + 1, ((colon == -1 ? text.Length - 1 : colon)) - quest - 1) is var s1 && s1.StartsWith("\"") && s1.EndsWith("\"")
                                  ? BuildResolver(s1.Substring(1, s1.Length - 2), document)
                                  : GetVariable(s1, document),
                              (colon == -1 ? String.Empty : text.Substring(colon + 1, text.Length - colon - 2)) is var s2 && s2.StartsWith("\"") && s2.EndsWith("\"")
                                  ? BuildResolver(s2.Substring(1, s2.Length - 2), document)
                                  : GetVariable(s2, document),
                              negative,
                              document);
            }
            else if (colon != -1)
            {
                // In "[Mod:Var]" (length 9, colon at 4), the variable length is 9 - 2 - 4 = 3,
                // which gives "Var".
                return new ModifiedResolver(GetModificator(text.Substring(1, colon - 1)), GetVariable(text.Substring(colon + 1, text.Length - 2 - colon), document));
            }
            else if (asteri != -1)
            {
                var sec = text.Substring(asteri + 1, text.Length - 2 - asteri);
                // A quoted body goes through BuildPart, not BuildResolver. So "[Items*\"[Name]\"]"
                // iterates over the variable Name, but a body that is not one bracketed expression
                // stays constant text.
                return new IteratorResolver(GetCounter(text.Substring(1, asteri - 1)), (sec.StartsWith("\"") && sec.EndsWith("\"")) ? BuildPart(sec.Substring(1, sec.Length - 2), document) : GetVariable(sec, document), document);
            }

            return GetVariable(text.Substring(1, text.Length - 2), document);
        }

        private IAppliedVariableResolver GetVariable(String p, Document document)
        {
            if (String.IsNullOrEmpty(p))
            {
                return new ConstantText(String.Empty);
            }

            // An unknown name containing "GetValue(" is built by the factory once and stored, so
            // later uses share the same IVariable. Any other unknown name is echoed back as
            // "[name]", which keeps it visible in the output.
            if (_variables.TryGetValue(p, out IVariable result) == false)
            {
                if (p.Contains("GetValue("))
                {
                    result = _getValueFactory.BuildGetValue(p);
                    _variables.Add(p, result);
                }
                else
                {
                    return new ConstantText("[" + p + "]");
                }
            }

            // A new AppliedVariable is created on each call, so the cached variable is bound to
            // the current document.
            return new AppliedVariable(result, document);
        }

        private IModificator GetModificator(String p)
        {
            // Modificators, conditions and counters must be registered beforehand; a missing name
            // throws and stops the parse.
            if (_modificators.TryGetValue(p, out IModificator result) == false)
            {
                throw new ArgumentException("Modificator not found");
            }

            return result;
        }

        private ICondition GetCondition(String p)
        {
            if (_conditions.TryGetValue(p, out ICondition result) == false)
            {
                throw new ArgumentException("Condition not found");
            }

            return result;
        }

        private ICounter GetCounter(String p)
        {
            if (_counters.TryGetValue(p, out ICounter result) == false)
            {
                throw new ArgumentException("Counter not found");
            }

            return result;
        }

        #region IConfigurableLettreVariableResolver Members

        public void AddVariable(String name, IVariable variable)
        {
            // Dictionary.Add throws on a duplicate name, compared without case. This includes a
            // name the GetValue factory has already stored.
            _variables.Add(name, variable);
        }

        public void AddCondition(String name, ICondition condition)
        {
            _conditions.Add(name, condition);
        }

        public void AddModificator(String name, IModificator modificator)
        {
            _modificators.Add(name, modificator);
        }

        public void AddCounter(String name, ICounter counter)
        {
            _counters.Add(name, counter);
        }

        #endregion
    }

    #endregion
}
