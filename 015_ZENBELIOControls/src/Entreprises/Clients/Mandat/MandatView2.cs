/*
 * A settings panel for a client mandate. It shows the report type, accounting method, accounting
 * type, cumulative depreciation, financial statement type, the singular/plural denominator and two
 * stock check boxes, and exposes each as a typed property. Enum-backed combo boxes are filled from
 * nested display-name providers with items that pair each value with its label. The setters select
 * the item whose value matches. Every user change raises PropertyChanged with the matching
 * property name unless IsUpdating is set. Setting EntrepriseClientManager creates the presenter,
 * and OnLoad then asks it to fill the view.
 */
#region

using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data;
using ZENBELIO.Data.Controllers.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

#endregion

namespace ZENBELIO.Controls.Entreprises.Clients.Mandat
{
    public partial class MandatView2 : UserControl, IMandatView, IMandat, IView, INotifyPropertyChanged
    {
        /// <summary>
        /// Each provider supplies the values and labels that Configure puts into the matching combo
        /// box.
        /// </summary>
        private readonly TypeRapportProvider typeRapportDisplayNameProvider = new TypeRapportProvider();
        private readonly TypeDalteRioDisplayNameProvider typeDalteRioDisplayNameProvider = new TypeDalteRioDisplayNameProvider();
        private readonly AmortissementCumuleDisplayNameProvider amortissementCumuleDisplayNameProvider = new AmortissementCumuleDisplayNameProvider();
        private readonly TypeComptabiliteDisplayNameProvider typeComptabiliteDisplayNameProvider = new TypeComptabiliteDisplayNameProvider();
        private readonly MethodeComptabiliteDisplayNameProvider methodeComptabiliteDisplayNameProvider = new MethodeComptabiliteDisplayNameProvider();

        /// <summary>
        /// While true, OnPropertyChanged raises nothing, so selection and check changes made by
        /// code do not come back as PropertyChanged events.
        /// </summary>
        private bool isUpdating;
        private IEntrepriseClientManager entrepriseClientManager;
        /// <summary>
        /// Null until EntrepriseClientManager is set; OnLoad calls it without a check.
        /// </summary>
        private MandatPresenter mandatPresenter;

        public MandatView2()
        {
            // The controls are created here, so the handlers below can only be attached
            // afterwards.
            InitializeComponent();

            // Each handler raises PropertyChanged with the name of the property that reads that
            // control, so listeners can re-read that one value.
            comboBoxExTypeRapport.SelectedIndexChanged += (sender, e) => OnPropertyChanged(new PropertyChangedEventArgs("TypeRapport"));
            comboBoxExMethodComptabilite.SelectedIndexChanged += (sender, e) => OnPropertyChanged(new PropertyChangedEventArgs("MethodeComptabilite"));
            comboBoxExTypeComptabilite.SelectedIndexChanged += (sender, e) => OnPropertyChanged(new PropertyChangedEventArgs("TypeComptabilite"));
            comboBoxExMethodAmortissement.SelectedIndexChanged += (sender, e) => OnPropertyChanged(new PropertyChangedEventArgs("AmortissementCumule"));
            comboBoxExTypeDalteRio.SelectedIndexChanged += (sender, e) => OnPropertyChanged(new PropertyChangedEventArgs("TypeDalteRio"));

            comboBoxExTypeDalteRio.SelectedIndexChanged += (sender, e) => OnPropertyChanged(new PropertyChangedEventArgs("TypeDalteRio"));
            // The denominator combo feeds the boolean ComptableUnique property, not a property of
            // its own.
            comboBoxExDenomination.SelectedIndexChanged += (sender, e) => OnPropertyChanged(new PropertyChangedEventArgs("ComptableUnique"));
            checkboxCoutMarchandisesVendues.CheckedChanged += (sender, e) => OnPropertyChanged(new PropertyChangedEventArgs("CoutMarchandisesVendues"));
            checkBoxFabricationTransformation.CheckedChanged += (sender, e) => OnPropertyChanged(new PropertyChangedEventArgs("TransformationFabrication"));

            // Configure only adds items and does not select any, so the enum getters cannot be
            // read until a setter or the user picks an item.
            Configure();
        }

        private void Configure()
        {
            // Each enum value is wrapped with its display label; ToString returns the label, so
            // that is what the combo shows. Cast<object> is needed because AddRange takes an
            // object array.
            comboBoxExTypeRapport.Items.AddRange(typeRapportDisplayNameProvider.Values
                .Select(type => new EnumNamedItem<TypeRapport>
                    {
                        Value = type,
                        Name = typeRapportDisplayNameProvider.GetName(type)
                    })
                .Cast<object>()
                .ToArray());

            comboBoxExMethodComptabilite.Items.AddRange(methodeComptabiliteDisplayNameProvider.Values
                .Select(type => new EnumNamedItem<MethodeComptabilite>
                    {
                        Value = type,
                        Name = methodeComptabiliteDisplayNameProvider.GetName(type)
                    })
                .Cast<object>()
                .ToArray());

            comboBoxExTypeComptabilite.Items.AddRange(typeComptabiliteDisplayNameProvider.Values
                .Select(type => new EnumNamedItem<TypeComptabilite>
                {
                    Value = type,
                    Name = typeComptabiliteDisplayNameProvider.GetName(type)
                })
                .Cast<object>()
                .ToArray());

            comboBoxExMethodAmortissement.Items.AddRange(amortissementCumuleDisplayNameProvider.Values
                .Select(type => new EnumNamedItem<AmortissementCumule>
                {
                    Value = type,
                    Name = amortissementCumuleDisplayNameProvider.GetName(type)
                })
                .Cast<object>()
                .ToArray());

			comboBoxExTypeDalteRio.Items.AddRange(typeDalteRioDisplayNameProvider.Values
				.Select(type => new EnumNamedItem<TypeDalteRio>
					{
						Value = type,
						Name = typeDalteRioDisplayNameProvider.GetName(type)
					})
				.Cast<object>()
				.ToArray());

            // The order matters: ComptableUnique maps index 0 to true and index 1 to false.
            comboBoxExDenomination.Items.Add("Singulier (je)");
            comboBoxExDenomination.Items.Add("Pluriel (nous)");
        }

        protected override void OnLoad(EventArgs e)
        {
            // In the designer there is no presenter to call; at run time EntrepriseClientManager
            // must already be set, or the call fails on a null presenter.
            if (!DesignMode)
            {
                mandatPresenter.UpdateView();
            }

            base.OnLoad(e);
        }

		#region IMandatView Members

		/// <summary>
		/// Combo item that carries an enum value and its label. Equality and hashing use only
		/// Value, so a probe built with a Value alone finds the listed item that has the same
		/// value.
		/// </summary>
		private struct EnumNamedItem<T>
		{
		    public T Value { get; set; }
			public string Name { get; set; }

            public override bool Equals(object obj)
			{
				// Null or any other type never matches, including an EnumNamedItem with a
				// different T.
				if(ReferenceEquals(null, obj))
				{
					return false;
				}
				if(obj.GetType() != typeof(EnumNamedItem<T>))
				{
					return false;
				}
				return Equals((EnumNamedItem<T>)obj);
			}

			private bool Equals(EnumNamedItem<T> other)
			{
                // This is the static object.Equals, which compares the two boxed values; Name is
                // ignored.
                return Equals(other.Value, Value);
            }

			public override int GetHashCode()
			{
                // Hashes Value alone, which keeps it consistent with Equals; two items with equal
                // values always hash alike.
                return Value.GetHashCode() * 397;
			}

            public override string ToString()
            {
                return Name;
            }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TypeRapport TypeRapport
		{
			get
			{
			    // Unboxing SelectedItem needs a selection: with none, SelectedItem is null and the
			    // cast throws.
			    return ((EnumNamedItem<TypeRapport>)comboBoxExTypeRapport.SelectedItem).Value;
			}
			set
			{
			    // The probe has no Name, and it still matches because Equals compares only Value.
			    Select(comboBoxExTypeRapport, new EnumNamedItem<TypeRapport>
					{
                        Value = value
                    });
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MethodeComptabilite MethodeComptabilite
		{
			get
			{
				return ((EnumNamedItem<MethodeComptabilite>)comboBoxExMethodComptabilite.SelectedItem).Value;
			}
			set
			{
				Select(comboBoxExMethodComptabilite, new EnumNamedItem<MethodeComptabilite>
					{
						Value = value
					});
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TypeComptabilite TypeComptabilite
		{
			get
			{
				return ((EnumNamedItem<TypeComptabilite>)comboBoxExTypeComptabilite.SelectedItem).Value;
			}
			set
			{
				Select(comboBoxExTypeComptabilite, new EnumNamedItem<TypeComptabilite>
					{
						Value = value
					});
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AmortissementCumule AmortissementCumule
		{
			get
			{
				return ((EnumNamedItem<AmortissementCumule>)comboBoxExMethodAmortissement.SelectedItem).Value;
			}
			set
			{
				Select(comboBoxExMethodAmortissement, new EnumNamedItem<AmortissementCumule>
					{
						Value = value
					});
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TypeDalteRio TypeDalteRio
		{
			get
			{
				return ((EnumNamedItem<TypeDalteRio>)comboBoxExTypeDalteRio.SelectedItem).Value;
			}
			set
			{
				Select(comboBoxExTypeDalteRio, new EnumNamedItem<TypeDalteRio>
					{
                        Value = value
                    });
			}
		}

		/// <summary>
		/// Selects the first item that equals value. TakeWhile counts the items before the first
		/// match: with items A, B, C and value B, the count is 1 and B is selected. If nothing
		/// matches, the count equals Items.Count, which is past the last index, and the ComboBox
		/// rejects it with ArgumentOutOfRangeException.
		/// </summary>
		private static void Select(ComboBoxEx comboBox, object value)
		{
            // item.Equals runs the override of the boxed EnumNamedItem, so the comparison is by
            // Value.
            comboBox.SelectedIndex = comboBox.Items.Cast<object>().TakeWhile(item => !item.Equals(value)).Count();
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CoutMarchandisesVendues
		{
			get
			{
				return checkboxCoutMarchandisesVendues.Checked;
			}
			set
			{
				checkboxCoutMarchandisesVendues.Checked = value;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool TransformationFabrication
		{
			get
			{
				return checkBoxFabricationTransformation.Checked;
			}
			set
			{
				checkBoxFabricationTransformation.Checked = value;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ComptableUnique
		{
			get
			{
				// True only for the first item, "Singulier (je)". With no selection (index -1) it
				// reads as false.
				return comboBoxExDenomination.SelectedIndex == 0;
			}
			set
			{
				// For example, false selects index 1, "Pluriel (nous)". Both items must already be
				// present, which Configure ensures.
				comboBoxExDenomination.SelectedIndex = value ? 0 : 1;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AllowUpdate
		{
			get
			{
				// Updates are allowed only while the control is visible.
				return Visible;
			}
		}

		#endregion

		#region IMandat Members

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsUpdating
		{
			get
			{
				return isUpdating;
			}
			set
			{
				isUpdating = value;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			// Suppression is total: while IsUpdating is true, every change notification from the
			// control handlers is lost rather than queued.
			if(isUpdating)
			{
				return;
			}

			if(PropertyChanged != null)
			{
				PropertyChanged(this, e);
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		/// <summary>
		/// Gives the labels for the accounting method values. The base constructor receives the
		/// enum's default value.
		/// </summary>
		private class MethodeComptabiliteDisplayNameProvider : EnumDisplayNameProvider<MethodeComptabilite>
		{
			public MethodeComptabiliteDisplayNameProvider()
				: base(default(MethodeComptabilite))
			{
				SetName(MethodeComptabilite.Caisse, "Caisse");
				SetName(MethodeComptabilite.Exercice, "Exercice");
			}
		}

		/// <summary>
		/// Gives the labels for the accounting type values.
		/// </summary>
		private class TypeComptabiliteDisplayNameProvider : EnumDisplayNameProvider<TypeComptabilite>
		{
			public TypeComptabiliteDisplayNameProvider()
				: base(default(TypeComptabilite))
			{
				SetName(TypeComptabilite.Balance_Verification, "Balance de vérification");
				SetName(TypeComptabilite.Operation, "Opération");
			}
		}

		/// <summary>
		/// Gives the labels for the cumulative depreciation values.
		/// </summary>
		private class AmortissementCumuleDisplayNameProvider : EnumDisplayNameProvider<AmortissementCumule>
		{
			public AmortissementCumuleDisplayNameProvider()
				: base(default(AmortissementCumule))
			{
				SetName(AmortissementCumule.Comptable, "Comptable");
				SetName(AmortissementCumule.Fiscal, "Fiscal");
			}
		}

        /// <summary>
        /// Gives the labels for the six financial statement types shown in comboBoxExTypeDalteRio.
        /// </summary>
        private class TypeDalteRioDisplayNameProvider : EnumDisplayNameProvider<TypeDalteRio>
        {
            public TypeDalteRioDisplayNameProvider()
				: base(default(TypeDalteRio))
            {
				SetName(TypeDalteRio.Standard, "Standard");
				SetName(TypeDalteRio.Consolides, "Consolidés");
				SetName(TypeDalteRio.NonConsolides, "Non consolidés");
				SetName(TypeDalteRio.Cumules, "Cumulés");
				SetName(TypeDalteRio.Amendes, "Amendés");
				SetName(TypeDalteRio.Interimaires, "Intérimaires");
		    }
        }

		#region IEntrepriseClientView Members

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IEntrepriseClientManager EntrepriseClientManager
		{
			get
			{
				return entrepriseClientManager;
			}
			set
			{
				// Each assignment replaces the presenter with a new one built on this view and the
				// new manager, so a null manager still produces a presenter holding null.
				entrepriseClientManager = value;
				mandatPresenter = new MandatPresenter(this, entrepriseClientManager);
			}
		}

		#endregion

		/// <summary>
		/// Explicit IView member that forwards to Control.Invoke, which runs the delegate on the
		/// thread that owns this control.
		/// </summary>
		object IView.Invoke(Delegate method)
		{
			return Invoke(method);
		}

    }

    partial class MandatView2
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only components placed in the designer container are disposed here; the child
            // controls are released through base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MandatView2));
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.regulAutoSettingListView1 = new ZENBELIO.Controls.Chiffrier.Regularisations.RegulAutoSettingListView();
			this.underlinedLabel4 = new ZENBELIO.Controls.Common.UnderlinedLabel();
			this.labelX1 = new DevComponents.DotNetBar.LabelX();
			this.labelX32 = new DevComponents.DotNetBar.LabelX();
			this.checkboxCoutMarchandisesVendues = new ZENBELIO.Controls.Common.CheckBoxControl();
			this.checkBoxFabricationTransformation = new ZENBELIO.Controls.Common.CheckBoxControl();
			this.labelX56 = new DevComponents.DotNetBar.LabelX();
			this.labelX33 = new DevComponents.DotNetBar.LabelX();
			this.labelX3 = new DevComponents.DotNetBar.LabelX();
			this.labelX4 = new DevComponents.DotNetBar.LabelX();
			this.comboBoxExDenomination = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.comboBoxExMethodComptabilite = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.comboBoxExTypeComptabilite = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.comboBoxExMethodAmortissement = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.comboBoxExTypeDalteRio = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.labelX2 = new DevComponents.DotNetBar.LabelX();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.comboBoxExTypeRapport = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.underlinedLabel1 = new ZENBELIO.Controls.Common.UnderlinedLabel();
			this.tableLayoutPanel2.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.ColumnCount = 3;
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 250F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 382F));
			this.tableLayoutPanel2.Controls.Add(this.regulAutoSettingListView1, 0, 9);
			this.tableLayoutPanel2.Controls.Add(this.underlinedLabel4, 0, 8);
			this.tableLayoutPanel2.Controls.Add(this.labelX1, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.labelX32, 0, 2);
			this.tableLayoutPanel2.Controls.Add(this.checkboxCoutMarchandisesVendues, 1, 6);
			this.tableLayoutPanel2.Controls.Add(this.checkBoxFabricationTransformation, 1, 5);
			this.tableLayoutPanel2.Controls.Add(this.labelX56, 0, 3);
			this.tableLayoutPanel2.Controls.Add(this.labelX33, 0, 5);
			this.tableLayoutPanel2.Controls.Add(this.labelX3, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.labelX4, 0, 4);
			this.tableLayoutPanel2.Controls.Add(this.comboBoxExDenomination, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.comboBoxExMethodComptabilite, 1, 1);
			this.tableLayoutPanel2.Controls.Add(this.comboBoxExTypeComptabilite, 1, 2);
			this.tableLayoutPanel2.Controls.Add(this.comboBoxExMethodAmortissement, 1, 3);
			this.tableLayoutPanel2.Controls.Add(this.comboBoxExTypeDalteRio, 1, 4);
			this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.tableLayoutPanel2.Location = new System.Drawing.Point(2, 62);
			this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 10;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.Size = new System.Drawing.Size(755, 477);
			this.tableLayoutPanel2.TabIndex = 113;
			// 
			// regulAutoSettingListView1
			// 
			this.tableLayoutPanel2.SetColumnSpan(this.regulAutoSettingListView1, 4);
			this.regulAutoSettingListView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.regulAutoSettingListView1.Location = new System.Drawing.Point(19, 244);
			this.regulAutoSettingListView1.Margin = new System.Windows.Forms.Padding(19, 4, 4, 4);
			this.regulAutoSettingListView1.Name = "regulAutoSettingListView1";
			this.regulAutoSettingListView1.Size = new System.Drawing.Size(809, 229);
			this.regulAutoSettingListView1.TabIndex = 114;
			// 
			// underlinedLabel4
			// 
			this.underlinedLabel4.BackgroundStyle.Class = "";
			this.underlinedLabel4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.tableLayoutPanel2.SetColumnSpan(this.underlinedLabel4, 4);
			this.underlinedLabel4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.underlinedLabel4.Image = ((System.Drawing.Image)(resources.GetObject("underlinedLabel4.Image")));
			this.underlinedLabel4.Location = new System.Drawing.Point(3, 213);
			this.underlinedLabel4.Name = "underlinedLabel4";
			this.underlinedLabel4.Size = new System.Drawing.Size(826, 24);
			this.underlinedLabel4.TabIndex = 113;
			this.underlinedLabel4.Text = "Écritures automatiques";
			// 
			// labelX1
			// 
			this.labelX1.BackgroundStyle.Class = "";
			this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelX1.AutoSize = true;
			this.labelX1.Location = new System.Drawing.Point(25, 5);
			this.labelX1.Margin = new System.Windows.Forms.Padding(25, 5, 3, 3);
			this.labelX1.Name = "labelX1";
			this.labelX1.Size = new System.Drawing.Size(72, 15);
			this.labelX1.TabIndex = 111;
			this.labelX1.Text = "Dénominateur";
			// 
			// labelX32
			// 
			this.labelX32.BackgroundStyle.Class = "";
			this.labelX32.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX32.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelX32.Location = new System.Drawing.Point(25, 65);
			this.labelX32.AutoSize = true;
			this.labelX32.Margin = new System.Windows.Forms.Padding(25, 5, 3, 3);
			this.labelX32.Name = "labelX32";
			this.labelX32.Size = new System.Drawing.Size(104, 15);
			this.labelX32.TabIndex = 99;
			this.labelX32.Text = "Type de comptabilité";
			// 
			// checkboxCoutMarchandisesVendues
			// 
			this.checkboxCoutMarchandisesVendues.AutoSize = true;
			this.checkboxCoutMarchandisesVendues.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.checkboxCoutMarchandisesVendues.Checked = false;
			this.checkboxCoutMarchandisesVendues.Dock = System.Windows.Forms.DockStyle.Fill;
			this.checkboxCoutMarchandisesVendues.Location = new System.Drawing.Point(219, 182);
			this.checkboxCoutMarchandisesVendues.Margin = new System.Windows.Forms.Padding(19, 2, 2, 2);
			this.checkboxCoutMarchandisesVendues.MaximumSize = new System.Drawing.Size(2000, 20);
			this.checkboxCoutMarchandisesVendues.MinimumSize = new System.Drawing.Size(73, 14);
			this.checkboxCoutMarchandisesVendues.Name = "checkboxCoutMarchandisesVendues";
			this.checkboxCoutMarchandisesVendues.Size = new System.Drawing.Size(229, 20);
			this.checkboxCoutMarchandisesVendues.TabIndex = 11;
			this.checkboxCoutMarchandisesVendues.Text = "Coût des marchandises vendues";
			// 
			// checkBoxFabricationTransformation
			// 
			this.checkBoxFabricationTransformation.AutoSize = true;
			this.checkBoxFabricationTransformation.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.checkBoxFabricationTransformation.Checked = false;
			this.checkBoxFabricationTransformation.Dock = System.Windows.Forms.DockStyle.Fill;
			this.checkBoxFabricationTransformation.Location = new System.Drawing.Point(219, 152);
			this.checkBoxFabricationTransformation.Margin = new System.Windows.Forms.Padding(19, 2, 2, 2);
			this.checkBoxFabricationTransformation.MaximumSize = new System.Drawing.Size(2000, 20);
			this.checkBoxFabricationTransformation.MinimumSize = new System.Drawing.Size(73, 14);
			this.checkBoxFabricationTransformation.Name = "checkBoxFabricationTransformation";
			this.checkBoxFabricationTransformation.Size = new System.Drawing.Size(229, 20);
			this.checkBoxFabricationTransformation.TabIndex = 10;
			this.checkBoxFabricationTransformation.Text = "Fabrication/Transformation";
			// 
			// labelX56
			// 
			this.labelX56.BackgroundStyle.Class = "";
			this.labelX56.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX56.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelX56.Location = new System.Drawing.Point(25, 95);
			this.labelX56.AutoSize = true;
			this.labelX56.Margin = new System.Windows.Forms.Padding(25, 5, 3, 3);
			this.labelX56.Name = "labelX56";
			this.labelX56.Size = new System.Drawing.Size(114, 15);
			this.labelX56.TabIndex = 103;
			this.labelX56.Text = "Amortissement cumulé";
			// 
			// labelX33
			// 
			this.labelX33.BackgroundStyle.Class = "";
			this.labelX33.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX33.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelX33.Location = new System.Drawing.Point(25, 155);
			this.labelX33.AutoSize = true;
			this.labelX33.Margin = new System.Windows.Forms.Padding(25, 5, 3, 3);
			this.labelX33.Name = "labelX33";
			this.labelX33.Size = new System.Drawing.Size(36, 15);
			this.labelX33.TabIndex = 100;
			this.labelX33.Text = "Stocks";
			// 
			// labelX3
			// 
			this.labelX3.BackgroundStyle.Class = "";
			this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelX3.Location = new System.Drawing.Point(25, 35);
			this.labelX3.Margin = new System.Windows.Forms.Padding(25, 5, 3, 3);
			this.labelX3.Name = "labelX3";
			this.labelX3.Size = new System.Drawing.Size(122, 15);
			this.labelX3.TabIndex = 115;
			this.labelX3.AutoSize = true;
			this.labelX3.Text = "Méthode de comptabilité";
			// 
			// labelX4
			// 
			this.labelX4.BackgroundStyle.Class = "";
			this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelX4.Location = new System.Drawing.Point(25, 125);
			this.labelX4.AutoSize = true;
			this.labelX4.Margin = new System.Windows.Forms.Padding(25, 5, 3, 3);
			this.labelX4.Name = "labelX4";
			this.labelX4.Size = new System.Drawing.Size(112, 15);
			this.labelX4.TabIndex = 116;
			this.labelX4.Text = "Type d\'états financiers";
			// 
			// comboBoxExDenomination
			// 
			this.comboBoxExDenomination.DisplayMember = "Text";
			this.comboBoxExDenomination.Dock = System.Windows.Forms.DockStyle.Fill;
			this.comboBoxExDenomination.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.comboBoxExDenomination.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxExDenomination.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.comboBoxExDenomination.FormattingEnabled = true;
			this.comboBoxExDenomination.ItemHeight = 14;
			this.comboBoxExDenomination.Location = new System.Drawing.Point(222, 3);
			this.comboBoxExDenomination.Margin = new System.Windows.Forms.Padding(22, 3, 0, 0);
			this.comboBoxExDenomination.Name = "comboBoxExDenomination";
			this.comboBoxExDenomination.Size = new System.Drawing.Size(228, 20);
			this.comboBoxExDenomination.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.comboBoxExDenomination.TabIndex = 117;
			// 
			// comboBoxExMethodComptabilite
			// 
			this.comboBoxExMethodComptabilite.DisplayMember = "Text";
			this.comboBoxExMethodComptabilite.Dock = System.Windows.Forms.DockStyle.Fill;
			this.comboBoxExMethodComptabilite.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.comboBoxExMethodComptabilite.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxExMethodComptabilite.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.comboBoxExMethodComptabilite.FormattingEnabled = true;
			this.comboBoxExMethodComptabilite.ItemHeight = 14;
			this.comboBoxExMethodComptabilite.Location = new System.Drawing.Point(222, 33);
			this.comboBoxExMethodComptabilite.Margin = new System.Windows.Forms.Padding(22, 3, 0, 0);
			this.comboBoxExMethodComptabilite.Name = "comboBoxExMethodComptabilite";
			this.comboBoxExMethodComptabilite.Size = new System.Drawing.Size(228, 20);
			this.comboBoxExMethodComptabilite.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.comboBoxExMethodComptabilite.TabIndex = 118;
			// 
			// comboBoxExTypeComptabilite
			// 
			this.comboBoxExTypeComptabilite.DisplayMember = "Text";
			this.comboBoxExTypeComptabilite.Dock = System.Windows.Forms.DockStyle.Fill;
			this.comboBoxExTypeComptabilite.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.comboBoxExTypeComptabilite.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxExTypeComptabilite.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.comboBoxExTypeComptabilite.FormattingEnabled = true;
			this.comboBoxExTypeComptabilite.ItemHeight = 14;
			this.comboBoxExTypeComptabilite.Location = new System.Drawing.Point(222, 63);
			this.comboBoxExTypeComptabilite.Margin = new System.Windows.Forms.Padding(22, 3, 0, 0);
			this.comboBoxExTypeComptabilite.Name = "comboBoxExTypeComptabilite";
			this.comboBoxExTypeComptabilite.Size = new System.Drawing.Size(228, 20);
			this.comboBoxExTypeComptabilite.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.comboBoxExTypeComptabilite.TabIndex = 119;
			// 
			// comboBoxExMethodAmortissement
			// 
			this.comboBoxExMethodAmortissement.DisplayMember = "Text";
			this.comboBoxExMethodAmortissement.Dock = System.Windows.Forms.DockStyle.Fill;
			this.comboBoxExMethodAmortissement.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.comboBoxExMethodAmortissement.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxExMethodAmortissement.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.comboBoxExMethodAmortissement.FormattingEnabled = true;
			this.comboBoxExMethodAmortissement.ItemHeight = 14;
			this.comboBoxExMethodAmortissement.Location = new System.Drawing.Point(222, 93);
			this.comboBoxExMethodAmortissement.Margin = new System.Windows.Forms.Padding(22, 3, 0, 0);
			this.comboBoxExMethodAmortissement.Name = "comboBoxExMethodAmortissement";
			this.comboBoxExMethodAmortissement.Size = new System.Drawing.Size(228, 20);
			this.comboBoxExMethodAmortissement.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.comboBoxExMethodAmortissement.TabIndex = 120;
			// 
			// comboBoxExTypeDalteRio
			// 
			this.comboBoxExTypeDalteRio.DisplayMember = "Text";
			this.comboBoxExTypeDalteRio.Dock = System.Windows.Forms.DockStyle.Fill;
			this.comboBoxExTypeDalteRio.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.comboBoxExTypeDalteRio.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxExTypeDalteRio.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.comboBoxExTypeDalteRio.FormattingEnabled = true;
			this.comboBoxExTypeDalteRio.ItemHeight = 14;
			this.comboBoxExTypeDalteRio.Location = new System.Drawing.Point(222, 123);
			this.comboBoxExTypeDalteRio.Margin = new System.Windows.Forms.Padding(22, 3, 0, 0);
			this.comboBoxExTypeDalteRio.Name = "comboBoxExTypeDalteRio";
			this.comboBoxExTypeDalteRio.Size = new System.Drawing.Size(228, 20);
			this.comboBoxExTypeDalteRio.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.comboBoxExTypeDalteRio.TabIndex = 121;
			// 
			// labelX2
			// 
			this.labelX2.BackgroundStyle.Class = "";
			this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelX2.Location = new System.Drawing.Point(25, 35);
			this.labelX2.AutoSize = true;
			this.labelX2.Margin = new System.Windows.Forms.Padding(25, 5, 3, 3);
			this.labelX2.Name = "labelX2";
			this.labelX2.Size = new System.Drawing.Size(80, 15);
			this.labelX2.TabIndex = 113;
			this.labelX2.Text = "Type de rapport";
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 4;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 250F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 78F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 227F));
			this.tableLayoutPanel1.Controls.Add(this.comboBoxExTypeRapport, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.underlinedLabel1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.labelX2, 0, 1);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(2, 2);
			this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 2;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(755, 60);
			this.tableLayoutPanel1.TabIndex = 112;
			// 
			// comboBoxExTypeRapport
			// 
			this.tableLayoutPanel1.SetColumnSpan(this.comboBoxExTypeRapport, 2);
			this.comboBoxExTypeRapport.DisplayMember = "Text";
			this.comboBoxExTypeRapport.Dock = System.Windows.Forms.DockStyle.Fill;
			this.comboBoxExTypeRapport.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.comboBoxExTypeRapport.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxExTypeRapport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.comboBoxExTypeRapport.FormattingEnabled = true;
			this.comboBoxExTypeRapport.ItemHeight = 14;
			this.comboBoxExTypeRapport.Location = new System.Drawing.Point(222, 33);
			this.comboBoxExTypeRapport.Margin = new System.Windows.Forms.Padding(22, 3, 0, 0);
			this.comboBoxExTypeRapport.Name = "comboBoxExTypeRapport";
			this.comboBoxExTypeRapport.Size = new System.Drawing.Size(306, 20);
			this.comboBoxExTypeRapport.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.comboBoxExTypeRapport.TabIndex = 118;
			// 
			// underlinedLabel1
			// 
			this.underlinedLabel1.BackgroundStyle.Class = "";
			this.underlinedLabel1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.tableLayoutPanel1.SetColumnSpan(this.underlinedLabel1, 4);
			this.underlinedLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.underlinedLabel1.Image = ((System.Drawing.Image)(resources.GetObject("underlinedLabel1.Image")));
			this.underlinedLabel1.Location = new System.Drawing.Point(3, 3);
			this.underlinedLabel1.Name = "underlinedLabel1";
			this.underlinedLabel1.Size = new System.Drawing.Size(749, 24);
			this.underlinedLabel1.TabIndex = 112;
			this.underlinedLabel1.Text = "Informations sur la mandat";
			// 
			// MandatView2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.tableLayoutPanel2);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "MandatView2";
			this.Padding = new System.Windows.Forms.Padding(2, 2, 0, 0);
			this.Size = new System.Drawing.Size(757, 576);
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// The combo boxes and check boxes below are the ones read and written by the properties
        /// above; the labels and layout panels are only layout.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private ZENBELIO.Controls.Chiffrier.Regularisations.RegulAutoSettingListView regulAutoSettingListView1;
        private ZENBELIO.Controls.Common.UnderlinedLabel underlinedLabel4;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.LabelX labelX32;
        private ZENBELIO.Controls.Common.CheckBoxControl checkboxCoutMarchandisesVendues;
        private ZENBELIO.Controls.Common.CheckBoxControl checkBoxFabricationTransformation;
        private DevComponents.DotNetBar.LabelX labelX56;
        private DevComponents.DotNetBar.LabelX labelX33;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.LabelX labelX4;
        private ZENBELIO.Controls.Common.UnderlinedLabel underlinedLabel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxExDenomination;
        private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxExMethodComptabilite;
        private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxExTypeComptabilite;
        private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxExMethodAmortissement;
        private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxExTypeDalteRio;
        private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxExTypeRapport;

    }
}
