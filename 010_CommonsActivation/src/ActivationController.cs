/*
 * Drives activation and deactivation on behalf of a view and leaves the real work to an activation
 * manager. The constructor copies the manager's current state into the view.
 * ValidateAndFormatActivationKey checks and normalises the typed key locally, and Activate then
 * passes the key and user name to the manager. After a successful Activate the view is refilled
 * from the manager's ActivationData, so it shows what the manager stored rather than what was
 * typed. Any other status is turned into a French message by ConvertToErrorMessage, and each
 * action first clears the view's previous error.
 */
using System;
namespace Commons.Activation
{
	public class ActivationController
	{
		private readonly IActivationManager activationManager;

		private readonly IActivationView activationView;

		public ActivationController(IActivationManager activationManager, IActivationView activationView)
		{
			this.activationManager = activationManager;
			this.activationView = activationView;
			this.activationView.IsActivated = activationManager.Activated;
			this.activationView.ActivationKey = this.activationManager.ActivationData.ActivationKey;
			this.activationView.Product = this.activationManager.ActivationData.Product;
			this.activationView.UserName = this.activationManager.ActivationData.UserName;
			this.activationView.ActivationDate = this.activationManager.ActivationData.Timestamp;
			this.activationView.ActivationRequired = this.activationManager.ActivationRequired;
		}

		/// <summary>
		/// Accepts a key only if it has exactly 16 letters or digits and either no dashes or
		/// exactly three. Any other character ends the scan and fails the check. Letters are tested
		/// with char.IsLetterOrDigit, so accented and other Unicode letters count.
		/// </summary>
		public bool ValidateAndFormatActivationKey()
		{
			this.activationView.ClearError();
			string text = this.activationView.ActivationKey.ToUpperInvariant();
			bool flag = !string.IsNullOrEmpty(text);
			int num = 0;
			int num2 = 0;
			string text2 = text;
			for (int i = 0; i < text2.Length; i++)
			{
				char c = text2[i];
				if (c == '-')
				{
					num++;
				}
				else
				{
					if (!char.IsLetterOrDigit(c))
					{
						flag = false;
						break;
					}
					num2++;
				}
			}
			if (num2 != 16 || (num > 0 && num != 3))
			{
				flag = false;
			}
			if (!flag)
			{
				this.activationView.ReportError("Le format de la clé d'activation est incorrect.");
				return false;
			}
			// Only a key without dashes is rewritten. For example, abcd1234efgh5678 becomes
			// ABCD-1234-EFGH-5678, with a dash after characters 4, 8 and 12 but not after 16. A
			// key that already has dashes stays in the view as typed.
			if (num == 0)
			{
				string text3 = string.Empty;
				for (int j = 1; j <= 16; j++)
				{
					text3 += text[j - 1].ToString();
					if (j % 4 == 0 && j != 16)
					{
						text3 += "-";
					}
				}
				this.activationView.ActivationKey = text3;
			}
			return true;
		}

		public bool Activate()
		{
			this.activationView.ClearError();
			// The key is sent exactly as it stands in the view, so calling
			// ValidateAndFormatActivationKey first is what brings it to the grouped, upper-case
			// form.
			ActivationStatus activationStatus = this.activationManager.Activate(this.activationView.ActivationKey, this.activationView.UserName);
			if (activationStatus == ActivationStatus.Success)
			{
				this.activationView.IsActivated = true;
				this.activationView.ActivationKey = this.activationManager.ActivationData.ActivationKey;
				this.activationView.Product = this.activationManager.ActivationData.Product;
				this.activationView.UserName = this.activationManager.ActivationData.UserName;
				this.activationView.ActivationDate = this.activationManager.ActivationData.Timestamp;
				this.activationView.ReportMessage("Votre copie de ZENBELIO a été activée avec succès.");
				return true;
			}
			this.activationView.ReportError(ActivationController.ConvertToErrorMessage(activationStatus));
			return false;
		}

		public bool Deactivate()
		{
			this.activationView.ClearError();
			ActivationStatus activationStatus = this.activationManager.Deactivate();
			if (activationStatus == ActivationStatus.Success)
			{
				this.activationView.IsActivated = false;
				this.activationView.ReportMessage("Votre copie de ZENBELIO a été désactivée avec succès.");
				this.activationView.Clear();
				return true;
			}
			this.activationView.ReportError(ActivationController.ConvertToErrorMessage(activationStatus));
			return false;
		}

		/// <summary>
		/// Maps the known failure statuses to user messages. Any other status, including values not
		/// listed here, gets a generic message that embeds the enum name.
		/// </summary>
		private static string ConvertToErrorMessage(ActivationStatus status)
		{
			switch (status)
			{
			case ActivationStatus.ActivationCountExceeded:
				return "Vous avez excéder le nombre maximal d'activation permise pour cette clé.";
			case ActivationStatus.ServerUnreachable:
				return "Impossible de rejoindre le serveur d'activation.";
			case ActivationStatus.ProductNotInstalled:
				return "Le produit que vous tentez d'activer n'est pas installé sur cet ordinateur.";
			case ActivationStatus.UnexistingActivationKey:
				return "La clé d'activation fournie n'existe pas sur notre serveur d'activation.";
			case ActivationStatus.NoValidUserName:
				return "Le nom d'utilisateur n'est pas valide.";
			default:
				return string.Format("Une erreur ({0}) est survenur lors de l'activation.", status);
			}
		}
	}
}
