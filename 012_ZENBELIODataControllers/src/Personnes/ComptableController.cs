using System;
using System.Drawing;
using System.IO;
using Commons;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Controllers.Common;

namespace ZENBELIO.Data.Controllers.Personnes
{
	/// <summary>
	///		Contrôleur d'un comptable
	/// </summary>
	/// <remarks>
	///		Permet de contrôler le modèle d'un comptable ainsi que
	///		les interaction entre les contrôles utilisés and le modèle.
	/// </remarks>
	public class ComptableController : IController<IComptable>, IDisposable
	{
		/// <summary>
		/// Filter string for the file dialog: pairs of label and pattern separated by "|", ending
		/// with an all-files entry.
		/// </summary>
		private const string FilepathFilter = @"Fichiers BMP (*.bmp) | *.bmp | Fichiers GIF (*.gif) | *.gif | Fichiers JPG (*.jpg) | *.jpg | Fichiers PNG (*.png) | *.png | Tous les fichier | *.*";

		#region Variables membres
		private ITextControl regroupementProfessionnelCtrl;
		private ITextControl noPermisCtrl;
		private ICheckBoxControl utiliserContactCabinetCtrl;
		private IPathControl signatureFilePathCtrl;
		private IControl informationContactCtrl;
		private IControl adresseCtrl;
		private IImageControl previewSignature;
		private Image signatureImage = null;
		private IComptable model;
		#endregion

		#region Propriétés publiques
		public ITextControl RegroupementProfessionnelCtrl
		{
			get { return regroupementProfessionnelCtrl; }
			set { SetRegroupementProfessionnelCtrl(value); }
		}

		public ITextControl NoPermisCtrl
		{
			get { return noPermisCtrl; }
			set { SetNoPermisCtrl(value); }
		}

		public ICheckBoxControl UtiliserContactCabinetCtrl
		{
			get { return utiliserContactCabinetCtrl; }
			set { SetUtiliserContactCabinetCtrl(value); }
		}

		public IPathControl SignatureFilePathCtrl
		{
			get { return signatureFilePathCtrl; }
			set { SetSignatureFilePathCtrl(value); }
		}

		public IControl InformationContactCtrl
		{
			get { return informationContactCtrl; }
			set { SetInformationContactCtrl(value); }
		}

		public IControl AdresseCtrl
		{
			get { return adresseCtrl; }
			set { SetAdresseCtrl(value); }
		}

		public IImageControl PreviewSignature
		{
			get { return previewSignature; }
			set { SetPreviewSignature(value); }
		}

		public IComptable Model
		{
			get { return model; }
			set { SetModel(value); }
		}

		/// <summary>
		///		Permet de savoir si un <see cref="Model">modèle</see> à été définit.
		/// </summary>
		public bool HasModel
		{
			get { return (model != null); }
		}

		/// <summary>
		///		Permet de savoir si le contrôleur doit tenir compte de changements effectués depuis les interfaces utilisateurs.
		/// </summary>
		public bool AllowChangesFromUI
		{
			get { return AllowChangesFromUi; }
			set { AllowChangesFromUi = value; }
		}
		#endregion

		protected void SetModel(IComptable comptable)
		{
			// Checks each control in turn and marshals through the first one that needs it; all
			// controls are assumed to share one UI thread.
			if ((regroupementProfessionnelCtrl != null) && (this.regroupementProfessionnelCtrl.InvokeRequired))
			{
				regroupementProfessionnelCtrl.Invoke(new Action(delegate { SetModel(comptable); }));
				return;
			}
			else if ((noPermisCtrl != null) && (this.noPermisCtrl.InvokeRequired))
			{
				noPermisCtrl.Invoke(new Action(delegate { SetModel(comptable); }));
				return;
			}
			else if ((utiliserContactCabinetCtrl != null) && (this.utiliserContactCabinetCtrl.InvokeRequired))
			{
				utiliserContactCabinetCtrl.Invoke(new Action(delegate { SetModel(comptable); }));
				return;
			}
			else if ((signatureFilePathCtrl != null) && (this.signatureFilePathCtrl.InvokeRequired))
			{
				signatureFilePathCtrl.Invoke(new Action(delegate { SetModel(comptable); }));
				return;
			}
			else if ((informationContactCtrl != null) && (this.informationContactCtrl.InvokeRequired))
			{
				informationContactCtrl.Invoke(new Action(delegate { SetModel(comptable); }));
				return;
			}
			else if ((adresseCtrl != null) && (this.adresseCtrl.InvokeRequired))
			{
				adresseCtrl.Invoke(new Action(delegate { SetModel(comptable); }));
				return;
			}
			else if ((previewSignature != null) && (this.previewSignature.InvokeRequired))
			{
				previewSignature.Invoke(new Action(delegate { SetModel(comptable); }));
				return;
			}
			UnregisterModelEvents();
			model = comptable;
			RegisterModelEvents();
			OnModelChanged();
		}

		/// <summary>
		/// Copies the model into the controls with UI writes suppressed, and enables the contact
		/// and address inputs only when the firm's contact details are not used.
		/// </summary>
		protected virtual void OnModelChanged()
		{
			AllowChangesFromUi = false;
			if (model != null)
			{
				lock (ControllerLock)
				{
					if (regroupementProfessionnelCtrl != null)
					{
						regroupementProfessionnelCtrl.Text = model.RegroupementProfessionnel;
					}
					if (noPermisCtrl != null)
					{
						noPermisCtrl.Text = model.NoPermis;
					}
					if (utiliserContactCabinetCtrl != null)
					{
						utiliserContactCabinetCtrl.Checked = model.UtiliserContactCabinet;
					}
					if (signatureFilePathCtrl != null)
					{
						signatureFilePathCtrl.Path = model.SignatureFilePath;
					}
					if (informationContactCtrl != null)
					{
						informationContactCtrl.Enabled = !model.UtiliserContactCabinet;
					}
					if (adresseCtrl != null)
					{
						adresseCtrl.Enabled = !model.UtiliserContactCabinet;
					}
					// Reloads the signature preview from the model's path on every model change.
					PushImage();
				}
			}
			AllowChangesFromUi = true;
			EventExtensions.Raise(ModelChanged, this);
		}

		/// <summary>
		///		Event raised when model is changed.
		/// </summary>
		public event EventHandler ModelChanged;

		#region IDisposable implementation
		public virtual void Dispose()
		{
			UnregisterModelEvents();
			UnregisterControlEvents();
		}
		#endregion

		#region Traitements sur les contrôles
		/// <summary>
		///		Remplace le contrôle utilisé pour la saisie de regroupement professionnel
		/// </summary>
		/// <param name="control">Le nouveau contrôle de saisie de regroupement professionnel</param>
		private void SetRegroupementProfessionnelCtrl(ITextControl control)
		{
			if (regroupementProfessionnelCtrl != null)
			{
				regroupementProfessionnelCtrl.TextAccepted -= RegroupementProfessionnelCtrlTextAccepted;
			}
			regroupementProfessionnelCtrl = control;
			if (regroupementProfessionnelCtrl != null)
			{
				regroupementProfessionnelCtrl.TextAccepted += RegroupementProfessionnelCtrlTextAccepted;
			}
		}

		/// <summary>
		///		Remplace le contrôle utilisé pour la saisie du numéro de permis
		/// </summary>
		/// <param name="control">Le nouveau contrôle de saisie du numéro de permis</param>
		private void SetNoPermisCtrl(ITextControl control)
		{
			if (noPermisCtrl != null)
			{
				noPermisCtrl.TextAccepted -= NoPermisCtrlTextAccepted;
			}
			noPermisCtrl = control;
			if (noPermisCtrl != null)
			{
				noPermisCtrl.TextAccepted += NoPermisCtrlTextAccepted;
			}
		}

		/// <summary>
		///		Remplace le contrôle utilisé pour la saisie du choix d'utliser ou non les contacts du cabinet
		/// </summary>
		/// <param name="control">Le nouveau contrôle de saisie du choix d'utliser ou non les contacts du cabinet</param>
		private void SetUtiliserContactCabinetCtrl(ICheckBoxControl control)
		{
			if (utiliserContactCabinetCtrl != null)
			{
				utiliserContactCabinetCtrl.CheckedChanged -= UtiliserContactCabinetCtrlCheckedChanged;
			}
			utiliserContactCabinetCtrl = control;
			if (utiliserContactCabinetCtrl != null)
			{
				utiliserContactCabinetCtrl.CheckedChanged += UtiliserContactCabinetCtrlCheckedChanged;
			}
		}

		/// <summary>
		///		Remplace le contrôle utilisé pour la saisie du fichier d'image de la signature
		/// </summary>
		/// <param name="control">Le nouveau contrôle de saisie du fichier d'image de la signature</param>
		private void SetSignatureFilePathCtrl(IPathControl control)
		{
			if (signatureFilePathCtrl != null)
			{
				signatureFilePathCtrl.PathChanged -= SignatureFilePathCtrlFilePathChanged;
			}
			signatureFilePathCtrl = control;
			if (signatureFilePathCtrl != null)
			{
				signatureFilePathCtrl.PathChanged += SignatureFilePathCtrlFilePathChanged;
				// The filter is set each time a path control is attached, so a replaced control
				// gets it too.
				signatureFilePathCtrl.Filters = FilepathFilter;
			}
		}

		/// <summary>
		///		Remplace le contrôle utilisé pour la saisie des informations de contact
		/// </summary>
		/// <param name="control">Le nouveau contrôle de saisie des informations de contact</param>
		private void SetInformationContactCtrl(IControl control)
		{
			// These two controls raise no events to the controller; only their Enabled state is
			// driven, and only when a model already exists.
			informationContactCtrl = control;
			if (informationContactCtrl != null)
			{
				if (model != null)
				{
					informationContactCtrl.Enabled = !model.UtiliserContactCabinet;
				}
			}
		}

		/// <summary>
		///		Remplace le contrôle utilisé pour la saisie de l'adresse
		/// </summary>
		/// <param name="control">Le nouveau contrôle de saisie de l'adresse</param>
		private void SetAdresseCtrl(IControl control)
		{
			adresseCtrl = control;
			if (adresseCtrl != null)
			{
				if (model != null)
				{
					adresseCtrl.Enabled = !model.UtiliserContactCabinet;
				}
			}
		}

		/// <summary>
		///		Remplace le contrôle utilisé pour l'aperçu de l'image de la signature
		/// </summary>
		/// <param name="control">Le nouveau contrôle d'aperçu de l'image de la signature</param>
		private void SetPreviewSignature(IImageControl control)
		{
			// A preview attached after the model is shown at once, which reloads the image from
			// disk.
			previewSignature = control;
			PushImage();
		}

		/// <summary>
		///		Enregistre le gestionnaire des événements du modèle
		/// </summary>
		protected virtual void RegisterModelEvents()
		{
			if (model != null)
			{
				model.RegroupementProfessionnelChanged += ModelRegroupementProfessionnelChanged;
				model.NoPermisChanged += ModelNoPermisChanged;
				model.UtiliserContactCabinetChanged += ModelUtiliserContactCabinetChanged;
				model.SignatureFilePathChanged += ModelSignatureFilePathChanged;
			}
		}

		/// <summary>
		///		Retire le gestionnaire des événements du modèle
		/// </summary>
		protected virtual void UnregisterModelEvents()
		{
			if (model != null)
			{
				model.RegroupementProfessionnelChanged -= ModelRegroupementProfessionnelChanged;
				model.NoPermisChanged -= ModelNoPermisChanged;
				model.UtiliserContactCabinetChanged -= ModelUtiliserContactCabinetChanged;
				model.SignatureFilePathChanged -= ModelSignatureFilePathChanged;
			}
		}

		/// <summary>
		///		Desenregistre le gestionnaires des événements des contrôles utilisés
		/// </summary>
		protected virtual void UnregisterControlEvents()
		{
			if (regroupementProfessionnelCtrl != null)
			{
				regroupementProfessionnelCtrl.TextAccepted -= RegroupementProfessionnelCtrlTextAccepted;
			}
			// Uses the public property here; it returns the same field as noPermisCtrl.
			if (NoPermisCtrl != null)
			{
				NoPermisCtrl.TextAccepted -= NoPermisCtrlTextAccepted;
			}
			if (utiliserContactCabinetCtrl != null)
			{
				utiliserContactCabinetCtrl.CheckedChanged -= UtiliserContactCabinetCtrlCheckedChanged;
			}
			if (signatureFilePathCtrl != null)
			{
				signatureFilePathCtrl.PathChanged -= SignatureFilePathCtrlFilePathChanged;
			}
		}
		#endregion

		#region Gestion des événements issus des contrôleurs
		#region Gestion der regroupement professionnel
		/// <summary>
		/// Writes the text only on TextAccepted, not on each keystroke.
		/// </summary>
		private void RegroupementProfessionnelCtrlTextAccepted(object sender, EventArgs e)
		{
			if (AllowChangesFromUi)
			{
				if (Model != null)
				{
					model.RegroupementProfessionnel = regroupementProfessionnelCtrl.Text;
				}
			}
		}

		private void ModelRegroupementProfessionnelChanged(object sender, EventArgs e)
		{
			if (regroupementProfessionnelCtrl == null) 
			{
				return;
			}
			if (regroupementProfessionnelCtrl.InvokeRequired)
			{
				regroupementProfessionnelCtrl.Invoke(new Action(() => ModelRegroupementProfessionnelChanged(sender, e)));
				return;
			}
			lock (ControllerLock)
			{
				AllowChangesFromUi = false;
				regroupementProfessionnelCtrl.Text = model.RegroupementProfessionnel;
				AllowChangesFromUi = true;
			}
		}
		#endregion

		#region Gestion no permis
		private void NoPermisCtrlTextAccepted(object sender, EventArgs e)
		{
			if (AllowChangesFromUi)
			{
				if (Model != null)
				{
					model.NoPermis = noPermisCtrl.Text;
				}
			}
		}

		private void ModelNoPermisChanged(object sender, EventArgs e)
		{
			if (noPermisCtrl == null) 
			{
				return;
			}
			if (noPermisCtrl.InvokeRequired)
			{
				noPermisCtrl.Invoke(new Action(() => ModelNoPermisChanged(sender, e)));
				return;
			}
			lock (ControllerLock)
			{
				AllowChangesFromUi = false;
				noPermisCtrl.Text = model.NoPermis;
				AllowChangesFromUi = true;
			}
		}
		#endregion

		#region Gestion utiliser contact cabinet
		private void UtiliserContactCabinetCtrlCheckedChanged(object sender, EventArgs e)
		{
			if (AllowChangesFromUi)
			{
				if (Model != null)
				{
					model.UtiliserContactCabinet = utiliserContactCabinetCtrl.Checked;
				}
			}
		}

		/// <summary>
		/// Besides the checkbox, toggles the contact and address inputs, then refreshes every
		/// control through OnModelChanged.
		/// </summary>
		private void ModelUtiliserContactCabinetChanged(object sender, EventArgs e)
		{
			if (utiliserContactCabinetCtrl == null) 
			{
				return;
			}
			if (utiliserContactCabinetCtrl.InvokeRequired)
			{
				utiliserContactCabinetCtrl.Invoke(new Action(() => ModelUtiliserContactCabinetChanged(sender, e)));
				return;
			}
			lock (ControllerLock)
			{
				AllowChangesFromUi = false;
				utiliserContactCabinetCtrl.Checked = model.UtiliserContactCabinet;
				if (informationContactCtrl != null)
				{
					informationContactCtrl.Enabled = !model.UtiliserContactCabinet;
				}
				if (adresseCtrl != null)
				{
					adresseCtrl.Enabled = !model.UtiliserContactCabinet;
				}
				// OnModelChanged sets the flag back to true itself, so the reset that follows is
				// repeated; it also raises ModelChanged.
				OnModelChanged();
				AllowChangesFromUi = true;
			}
		}
		#endregion

		#region Gestion fichier image signature
		private void SignatureFilePathCtrlFilePathChanged(object sender, EventArgs e)
		{
			if (AllowChangesFromUi)
			{
				if (Model != null)
				{
					model.SignatureFilePath = signatureFilePathCtrl.Path;
				}
			}
		}

		/// <summary>
		/// A new path from the model also reloads the preview image.
		/// </summary>
		private void ModelSignatureFilePathChanged(object sender, EventArgs e)
		{
			if (signatureFilePathCtrl == null) 
			{
				return;
			}
			if (signatureFilePathCtrl.InvokeRequired)
			{
				signatureFilePathCtrl.Invoke(new Action(() => ModelSignatureFilePathChanged(sender, e)));
				return;
			}
			lock (ControllerLock)
			{
				AllowChangesFromUi = false;
				signatureFilePathCtrl.Path = model.SignatureFilePath;
				PushImage();
				AllowChangesFromUi = true;
			}
		}

		/// <summary>
		/// The previous image is disposed before loading, since Image.FromFile keeps the file open
		/// and holds GDI+ resources until disposed.
		/// </summary>
		private void PushImage()
		{
			if (signatureImage != null)
			{
				signatureImage.Dispose();
				signatureImage = null;
			}
			// Empty, null or non-existent paths, or a file that exists but is not a readable
			// image, leave the preview without an image.
			if ((model != null) && (!string.IsNullOrEmpty(model.SignatureFilePath)) && File.Exists(model.SignatureFilePath))
			{
				try
				{
					signatureImage = Image.FromFile(model.SignatureFilePath);
				}
				catch (OutOfMemoryException)
				{
					signatureImage = null;
				}
			}
			if (previewSignature != null)
			{
				// The preview receives the controller's own instance, which is disposed on the
				// next reload, so the control must not keep using it afterwards.
				previewSignature.Image = signatureImage;
			}
		}
		#endregion
		#endregion

		/// <summary>
		///		Référence utilisée pour éviter les appels récursifs entre le contrôleur et les contrôles.
		/// </summary>
		protected object ControllerLock = new object();
		/// <summary>
		///		Indique si les changements des contrôles peuvent modifier les propriétés du modèle.
		/// </summary>
		protected bool AllowChangesFromUi = true;

		/// <summary>
		///		Créé une instance de l'objet ComptableController.
		/// </summary>
		public ComptableController()
		{
		}
	}
}
