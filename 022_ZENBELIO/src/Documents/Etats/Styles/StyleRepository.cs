using System;
using System.Collections.Generic;

namespace ZENBELIO.Documents.Etats.Styles
{
    /// <summary>
    /// Styles by name (names compared without regard to case, as CSS class names are written
    /// in templates with varying case).
    /// </summary>
    public class StyleRepository : IModifiableStyleRepository
    {
        private readonly Dictionary<string, Style> _styles = new Dictionary<string, Style>(StringComparer.OrdinalIgnoreCase);

        public void Register(Style style)
        {
            if (style == null)
                throw new ArgumentNullException("style");
            if (string.IsNullOrEmpty(style.Name))
                throw new ArgumentException("Le nom du style est vide.");
            lock (_styles)
                _styles[style.Name] = style;
        }

        public void Unregister(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("Le nom du style est vide.");
            lock (_styles)
                if (!_styles.Remove(name))
                    throw new KeyNotFoundException(name);
        }

        public void Reset()
        {
            lock (_styles)
                _styles.Clear();
        }

        public T GetStyle<T>(string name) where T : Style
        {
            var style = GetStyle(name);
            var typed = style as T;
            if (typed == null)
                throw new InvalidOperationException(string.Format("Le style {0} n'est pas du type {1}.", name, typeof(T).Name));
            return typed;
        }

        public Style GetStyle(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            Style style;
            if (!TryGetStyle(name, out style))
                throw new KeyNotFoundException(name);
            return style;
        }

        public bool TryGetStyle<T>(string name, out T style) where T : Style
        {
            Style found;
            style = TryGetStyle(name, out found) ? found as T : null;
            return style != null;
        }

        public bool TryGetStyle(string name, out Style style)
        {
            style = null;
            if (name == null)
                return false;
            lock (_styles)
                return _styles.TryGetValue(name.Trim(), out style);
        }
    }
}
