/*
 * Holds a rate and its kind: a percent for Degressif and DegressifMensuel, a number of years for
 * Lineaire. Parse reads the kind from the text's suffix and ToString writes the matching suffix;
 * the float cast turns percents into ratios but leaves years as they are.
 */
using Commons;
using System;
using System.Globalization;

namespace ZENBELIO.Data.Types
{
	public struct TauxAmortissement
	{
		public enum TauxAmortissementType
		{
			Degressif,
			Lineaire,
			DegressifMensuel
		}

		/// <summary>
		/// Equal to default(TauxAmortissement), since Degressif is the first enum value, 0.
		/// </summary>
		public static readonly TauxAmortissement Zero = new TauxAmortissement(0, TauxAmortissementType.Degressif);

		public static TauxAmortissement Parse(string s)
		{
			bool isLineaire = false;
			bool isDegressifMensuel = false;

			s = s.Trim();
			// Only one suffix is removed: "20 %" stays Degressif, "5 ans" or "1 an" becomes
			// Lineaire, and "2 %/mois" becomes DegressifMensuel with both markers stripped.
			if (s.EndsWith(NumberFormatInfo.CurrentInfo.PercentSymbol))
			{
				s = s.Substring(0, s.Length - 1).Trim();
			}
			else if (s.EndsWith("an", StringComparison.InvariantCultureIgnoreCase))
			{
				s = s.Substring(0, s.Length - 2).Trim();
				isLineaire = true;
			}
			else if (s.EndsWith("ans", StringComparison.InvariantCultureIgnoreCase))
			{
				s = s.Substring(0, s.Length - 3).Trim();
				isLineaire = true;
			}
			else if (s.EndsWith("an(s)", StringComparison.InvariantCultureIgnoreCase))
			{
				s = s.Substring(0, s.Length - 5).Trim();
				isLineaire = true;
			}
			else if (s.EndsWith("/mois", StringComparison.InvariantCultureIgnoreCase))
			{
				isDegressifMensuel = true;
				s = s.Replace("/mois", string.Empty);
				s = s.Trim();
				if (s.EndsWith(NumberFormatInfo.CurrentInfo.PercentSymbol))
					s = s.Substring(0, s.Length - 1).Trim();
			}

			// The number is read in the current culture, as ToString writes it, then with the
			// invariant culture, as the chiffrier model writes it ("2,5" or "2.5" in French).
			float taux;
			// A blank number, as in "" or "ans" alone, becomes 0.
			if (!float.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out taux))
				taux = string.IsNullOrEmpty(s) ? 0F : float.Parse(s, CultureInfo.InvariantCulture);
			return new TauxAmortissement(taux,
				isLineaire ? TauxAmortissementType.Lineaire : isDegressifMensuel ? TauxAmortissementType.DegressifMensuel : TauxAmortissementType.Degressif);
		}

		/// <summary>
		/// Any exception from Parse, including one from a null string, gives Zero (0 % Degressif)
		/// and false.
		/// </summary>
		public static bool TryParse(string s, out TauxAmortissement o)
		{
			try
			{
				o = Parse(s);
				return true;
			}
			catch (Exception)
			{
				o = Zero;
				return false;
			}
		}

		/// <summary>
		/// Percents become ratios and years pass through: 20 % gives 0.2, and 5 years gives 5.
		/// </summary>
		public static implicit operator float(TauxAmortissement _Value)
		{
			return (_Value._TauxAmortissementType == TauxAmortissementType.Degressif || _Value._TauxAmortissementType == TauxAmortissementType.DegressifMensuel)
				? _Value._Taux / 100F
				: _Value._Taux;
		}

		/// <summary>
		/// The float is taken as a Degressif percent, so (TauxAmortissement)20f reads as 20 %, and
		/// casting that back to float gives 0.2, not 20.
		/// </summary>
		public static implicit operator TauxAmortissement(float _Value)
		{
			return new TauxAmortissement(_Value);
		}

		private float _Taux;
		public float Taux { get { return _Taux; } set { _Taux = value; } }

		private TauxAmortissementType _TauxAmortissementType;
		public TauxAmortissementType TauxType { get { return _TauxAmortissementType; } set { _TauxAmortissementType = value; } }

		#region Constructeurs

		public TauxAmortissement(float _Taux) : this()
		{
			this._Taux = _Taux;
			_TauxAmortissementType = TauxAmortissementType.Degressif;
		}

		public TauxAmortissement(float _Taux, TauxAmortissementType _TauxAmortissementType) : this(_Taux)
		{
			this._Taux = _Taux;
			this._TauxAmortissementType = _TauxAmortissementType;
		}

		#endregion

		/// <summary>
		/// Lineaire uses " an" up to 1 and " ans" above it: 1 gives "1 an", 3 gives "3 ans".
		/// </summary>
		public override string ToString()
		{
			// Uses the current culture for the number, as the user reads and types it; Parse reads
			// it back.
			return _Taux.ToString() + (_TauxAmortissementType == TauxAmortissementType.Degressif ? " %" : _TauxAmortissementType == TauxAmortissementType.DegressifMensuel ? " %/mois" : _Taux > 1 ? " ans" : " an");
		}
	}
}
