using System.Drawing;
using System.Windows.Forms;

namespace Commons.UI
{
	/// <summary>
	/// Asks the user whether to install the update found on the update server. ShowDialog
	/// answers DialogResult.Yes to update now, DialogResult.No otherwise.
	/// </summary>
	public class MiseAJour : Form
	{
		public MiseAJour(string annee)
		{
			Text = "Mise à jour";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			TopMost = true;
			ClientSize = new Size(400, 120);

			var message = new Label
			{
				Text = "Une mise à jour de ZENBELIO " + annee + " est disponible.\n\nVoulez-vous l'installer maintenant ? L'application sera fermée pendant la mise à jour.",
				Location = new Point(12, 12),
				Size = new Size(376, 60)
			};
			var yes = new Button { Text = "Oui", DialogResult = DialogResult.Yes, Location = new Point(232, 84), Size = new Size(75, 25) };
			var no = new Button { Text = "Non", DialogResult = DialogResult.No, Location = new Point(313, 84), Size = new Size(75, 25) };

			Controls.Add(message);
			Controls.Add(yes);
			Controls.Add(no);
			AcceptButton = yes;
			CancelButton = no;
		}
	}
}
