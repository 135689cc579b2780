/*
 * Binds a Periodes model, which holds a current and a previous period with start and end dates
 * plus two yes/no options, to date, text and check-box controls in both directions. The control
 * property setters attach change handlers that clamp entered dates to bounds derived from Year and
 * then write them into the model. SetModel registers model event handlers that push values back
 * into the controls and refresh the month counts. AllowChangesFromUi, toggled under
 * ControllerLock, stops the control events raised by those pushes from being written back into the
 * model. SetModel and every model-event handler first move onto the control's thread through
 * Invoke when InvokeRequired.
 */
namespace ZENBELIO.Data.Controllers.Entreprises.Clients
{
    using Commons;

    using ZENBELIO.Data.Controllers.Common;
    using ZENBELIO.Data.Entreprises.Clients;

    using System;

    public class PeriodesController : IController<Periodes>, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Optional reference year; when it is null, the date handlers skip their year clamping.
        /// </summary>
        private int? year;

        /// <summary>
        /// The bounds start fully open (MinValue and MaxValue) and are only recomputed by the Year
        /// setter, so they keep their last values if Year is later set back to null.
        /// </summary>
        private DateTime currentPeriodStartMin = DateTime.MinValue;
        private DateTime currentPeriodEndMin = DateTime.MinValue;
        private DateTime currentPeriodMax = DateTime.MaxValue;

        /// <summary>
        /// Bounds for the previous period, laid out like the current ones but starting one year
        /// earlier.
        /// </summary>
        private DateTime previousPeriodStartMin = DateTime.MinValue;
        private DateTime previousPeriodEndMin = DateTime.MinValue;
        private DateTime previousPeriodMax = DateTime.MaxValue;

        /// <summary>
        /// Each bound control is held here so its handler can be detached when it is replaced, and
        /// again in UnregisterControlEvents on Dispose.
        /// </summary>
        private IDateControl courantDebutCtrl;
        private IDateControl courantFinCtrl;
        private IDateControl precedentDebutCtrl;
        private IDateControl precedentFinCtrl;
        /// <summary>
        /// Month-count boxes are display only: no handler is attached to them, and they are
        /// refreshed from GetMonths whenever the matching period changes.
        /// </summary>
        private ITextControl courantNbMoisCtrl;
        private ITextControl precedentNbMoisCtrl;
        private ICheckBoxControl anneeFiscaleUniqueCtrl;
        private ICheckBoxControl anneeFlottanteCtrl;

        private Periodes model;

        #endregion Private Fields

        #region Public Properties

        public int? Year
        {
            get { return year; }
            // Assigning a value recomputes all six bounds at once; assigning null stores null but
            // leaves the old bounds in place.
            set
            {
                year = value;

                if (value.HasValue)
                {
                    // --- Courant
                    currentPeriodStartMin = new DateTime(value.Value - 1, 1, 1);
                    // Example with Year 2024: the current start may range from 2023-01-01 to
                    // 2024-12-31, and the current end from 2024-01-01 to 2024-12-31.
                    currentPeriodEndMin = new DateTime(value.Value, 1, 1);
                    currentPeriodMax = new DateTime(value.Value, 12, 31);

                    // --- Precedent
                    previousPeriodStartMin = new DateTime(value.Value - 2, 1, 1);
                    // Example with Year 2024: the previous start may range from 2022-01-01 to
                    // 2024-12-31, and the previous end from 2023-01-01 to 2024-12-31.
                    previousPeriodEndMin = new DateTime(value.Value - 1, 1, 1);
                    previousPeriodMax = new DateTime(value.Value, 12, 31);
                }
            }
        }

        // Courant
        public IDateControl CourantDebutCtrl
        {
            get { return courantDebutCtrl; }
            set { SetCourantDebutCtrl(value); }
        }
        public IDateControl CourantFinCtrl
        {
            get { return courantFinCtrl; }
            set { SetCourantFinCtrl(value); }
        }
        public ITextControl CourantNbMoisCtrl
        {
            get { return courantNbMoisCtrl; }
            set { SetCourantNbMoisCtrl(value); }
        }
        // Precedent
        public IDateControl PrecedentDebutCtrl
        {
            get { return precedentDebutCtrl; }
            set { SetPrecedentDebutCtrl(value); }
        }
        public IDateControl PrecedentFinCtrl
        {
            get { return precedentFinCtrl; }
            set { SetPrecedentFinCtrl(value); }
        }
        public ITextControl PrecedentNbMoisCtrl
        {
            get { return precedentNbMoisCtrl; }
            set { SetPrecedentNbMoisCtrl(value); }
        }
        // Options
        public ICheckBoxControl AnneeFiscaleUniqueCtrl
        {
            get { return anneeFiscaleUniqueCtrl; }
            set { SetAnneeFiscaleUniqueCtrl(value); }
        }
        public ICheckBoxControl AnneeFlottanteCtrl
        {
            get { return anneeFlottanteCtrl; }
            set { SetAnneeFlottanteCtrl(value); }
        }

        public Periodes Model
        {
            get { return model; }
            set { SetModel(value); }
        }

        /// <summary>
        /// True once SetModel has stored a non-null Periodes.
        /// </summary>
        public bool HasModel { get { return model != null; } }

        /// <summary>
        /// Exposes the guard flag so callers can suppress UI-to-model writes while they fill
        /// controls themselves.
        /// </summary>
        public bool AllowChangesFromUI { get { return AllowChangesFromUi; } set { AllowChangesFromUi = value; } }

        #endregion Public Properties

        #region Protected Fields

        /// <summary>
        /// Serialises the blocks that clear the guard flag, write to controls and set the flag
        /// again, so one refresh cannot re-enable the flag while another is still writing.
        /// </summary>
        protected object ControllerLock = new object();
        /// <summary>
        /// While false, the control event handlers do not copy control values into the model; this
        /// breaks the loop model event → control update → control event → model write.
        /// </summary>
        protected bool AllowChangesFromUi = true;

        #endregion Protected Fields

        #region Protected Methods

        /// <summary>
        /// Replaces the bound model and fills the controls from it; it may be called from any
        /// thread.
        /// </summary>
        protected void SetModel(Periodes periodes)
        {
            #region Gestion Thread  UI Multi-Thread

            // The checks run in field order, and the first bound control that needs marshalling
            // re-runs this method on its thread, where the remaining checks pass and the body runs
            // once.
            if (courantDebutCtrl != null && courantDebutCtrl.InvokeRequired)
            {
                courantDebutCtrl.Invoke(new Action(() => { SetModel(periodes); }));
                return;
            }
            if (courantFinCtrl != null && courantFinCtrl.InvokeRequired)
            {
                courantFinCtrl.Invoke(new Action(() => { SetModel(periodes); }));
                return;
            }
            if (courantNbMoisCtrl != null && courantNbMoisCtrl.InvokeRequired)
            {
                courantNbMoisCtrl.Invoke(new Action(() => { SetModel(periodes); }));
                return;
            }
            if (precedentDebutCtrl != null && precedentDebutCtrl.InvokeRequired)
            {
                precedentDebutCtrl.Invoke(new Action(() => { SetModel(periodes); }));
                return;
            }
            if (precedentFinCtrl != null && precedentFinCtrl.InvokeRequired)
            {
                precedentFinCtrl.Invoke(new Action(() => { SetModel(periodes); }));
                return;
            }
            if (precedentNbMoisCtrl != null && precedentNbMoisCtrl.InvokeRequired)
            {
                precedentNbMoisCtrl.Invoke(new Action(() => { SetModel(periodes); }));
                return;
            }
            if (anneeFiscaleUniqueCtrl != null && anneeFiscaleUniqueCtrl.InvokeRequired)
            {
                anneeFiscaleUniqueCtrl.Invoke(new Action(() => { SetModel(periodes); }));
                return;
            }
            if (anneeFlottanteCtrl != null && anneeFlottanteCtrl.InvokeRequired)
            {
                anneeFlottanteCtrl.Invoke(new Action(() => { SetModel(periodes); }));
                return;
            }

            #endregion Gestion Thread  UI Multi-Thread

            // The order matters: detaching from the old model first means it can no longer drive
            // these controls, and registering before filling means no model change is missed.
            UnregisterModelEvents();

            model = periodes;

            RegisterModelEvents();

            OnModelChanged();
        }
        /// <summary>
        /// Copies every value of the model into whichever controls are bound; a control bound later
        /// is not filled until the next SetModel or matching model event.
        /// </summary>
        protected virtual void OnModelChanged()
        {
            // The flag is cleared before the writes so the DateChanged and CheckedChanged events
            // they raise do not copy the same values back into the model.
            AllowChangesFromUi = false;
            if (model != null)
            {
                lock (ControllerLock)
                {
                    if (courantDebutCtrl != null)
                        courantDebutCtrl.Date = Model.Courant.Debut;
                    if (courantFinCtrl != null)
                        courantFinCtrl.Date = Model.Courant.Fin;
                    if (courantNbMoisCtrl != null)
                        courantNbMoisCtrl.Text = Model.Courant.GetMonths().ToString();
                    if (precedentDebutCtrl != null)
                        precedentDebutCtrl.Date = Model.Precedent.Debut;
                    if (precedentFinCtrl != null)
                        precedentFinCtrl.Date = Model.Precedent.Fin;
                    if (precedentNbMoisCtrl != null)
                        precedentNbMoisCtrl.Text = Model.Precedent.GetMonths().ToString();
                    if (anneeFiscaleUniqueCtrl != null)
                        anneeFiscaleUniqueCtrl.Checked = Model.AnneeFiscaleUnique;
                    if (anneeFlottanteCtrl != null)
                        anneeFlottanteCtrl.Checked = Model.AnneeFlottante;
                }
            }
            // The flag is set back and ModelChanged is raised even when the new model is null, so
            // listeners also learn that a model was removed.
            AllowChangesFromUi = true;
            ModelChanged.Raise(this);
        }
        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Raised at the end of every OnModelChanged, after the controls have been filled.
        /// </summary>
        public event EventHandler ModelChanged;

        #region IDisposable Members

        /// <summary>
        /// Detaches this controller from the model and from all bound controls; the references stay
        /// in the fields.
        /// </summary>
        public virtual void Dispose()
        {
            UnregisterModelEvents();
            UnregisterControlEvents();
        }

        #endregion IDisposable Members

        /// <summary>
        /// Same pattern for every event-bearing control: detach the handler from the previous
        /// control, store the new one, and attach only when it is non-null; passing null simply
        /// unbinds.
        /// </summary>
        private void SetCourantDebutCtrl(IDateControl control)
        {
            if (courantDebutCtrl != null)
            {
                courantDebutCtrl.DateChanged -= CourantDebutCtrlDateChanged;
            }

            courantDebutCtrl = control;

            if (courantDebutCtrl == null)
            {
                return;
            }

            courantDebutCtrl.DateChanged += CourantDebutCtrlDateChanged;
        }
        private void SetCourantFinCtrl(IDateControl control)
        {
            if (courantFinCtrl != null)
            {
                courantFinCtrl.DateChanged -= CourantFinCtrlDateChanged;
            }

            courantFinCtrl = control;

            if (courantFinCtrl == null)
            {
                return;
            }

            // Controle Ui Events
            courantFinCtrl.DateChanged += CourantFinCtrlDateChanged;
        }
        /// <summary>
        /// Only stores the control, because this box is written to and never listened to.
        /// </summary>
        private void SetCourantNbMoisCtrl(ITextControl control)
        {
            courantNbMoisCtrl = control;
        }
        private void SetPrecedentDebutCtrl(IDateControl control)
        {
            if (precedentDebutCtrl != null)
            {
                precedentDebutCtrl.DateChanged -= PrecedentDebutCtrlDateChanged;
            }

            precedentDebutCtrl = control;

            if (precedentDebutCtrl == null)
            {
                return;
            }

            // Controle Ui Events
            precedentDebutCtrl.DateChanged += PrecedentDebutCtrlDateChanged;
        }
        private void SetPrecedentFinCtrl(IDateControl control)
        {
            if (precedentFinCtrl != null)
            {
                precedentFinCtrl.DateChanged -= PrecedentFinCtrlDateChanged;
            }

            precedentFinCtrl = control;

            if (precedentFinCtrl == null)
            {
                return;
            }

            // Controle Ui Events
            precedentFinCtrl.DateChanged += PrecedentFinCtrlDateChanged;
        }
        private void SetPrecedentNbMoisCtrl(ITextControl control)
        {
            precedentNbMoisCtrl = control;
        }
        private void SetAnneeFiscaleUniqueCtrl(ICheckBoxControl control)
        {
            if (anneeFiscaleUniqueCtrl != null)
            {
                anneeFiscaleUniqueCtrl.CheckedChanged -= AnneeFiscaleUniqueCtrlCheckedChanged;
            }

            anneeFiscaleUniqueCtrl = control;

            if (anneeFiscaleUniqueCtrl == null)
            {
                return;
            }

            // Controle Ui Events
            anneeFiscaleUniqueCtrl.CheckedChanged += AnneeFiscaleUniqueCtrlCheckedChanged;
        }
        private void SetAnneeFlottanteCtrl(ICheckBoxControl control)
        {
            if (anneeFlottanteCtrl != null)
            {
                anneeFlottanteCtrl.CheckedChanged -= AnneeFlottanteCtrlCheckedChanged;
            }

            anneeFlottanteCtrl = control;

            if (anneeFlottanteCtrl == null)
            {
                return;
            }

            // Controle Ui Events
            anneeFlottanteCtrl.CheckedChanged += AnneeFlottanteCtrlCheckedChanged;
        }

        /// <summary>
        /// Subscribes to the date events of both periods and to the two option events; it does
        /// nothing when no model is set, so SetModel(null) leaves nothing attached.
        /// </summary>
        protected virtual void RegisterModelEvents()
        {
            if (model != null)
            {
                // Courant
                model.Courant.DebutChanged += ModelCourantDebutChanged;
                model.Courant.FinChanged += ModelCourantFinChanged;

                // Precedent
                model.Precedent.DebutChanged += ModelPrecedentDebutChanged;
                model.Precedent.FinChanged += ModelPrecedentFinChanged;

                // Options
                model.AnneeFiscaleUniqueChanged += ModelAnneeFiscaleUniqueChanged;
                model.AnneeFlottanteChanged += ModelAnneeFlottanteChanged;
            }
        }
        /// <summary>
        /// Must remove exactly the handlers RegisterModelEvents added, so that a replaced model no
        /// longer calls into this controller.
        /// </summary>
        protected virtual void UnregisterModelEvents()
        {
            if (model != null)
            {
                // Courant
                model.Courant.DebutChanged -= ModelCourantDebutChanged;
                model.Courant.FinChanged -= ModelCourantFinChanged;

                // Precedent
                model.Precedent.DebutChanged -= ModelPrecedentDebutChanged;
                model.Precedent.FinChanged -= ModelPrecedentFinChanged;

                // Options
                model.AnneeFiscaleUniqueChanged -= ModelAnneeFiscaleUniqueChanged;
                model.AnneeFlottanteChanged -= ModelAnneeFlottanteChanged;
            }
        }
        /// <summary>
        /// Detaches the four date handlers and the two check-box handlers; the month-count boxes
        /// have none to detach.
        /// </summary>
        protected virtual void UnregisterControlEvents()
        {
            if (courantDebutCtrl != null)
            {
                courantDebutCtrl.DateChanged -= CourantDebutCtrlDateChanged;
            }
            if (courantFinCtrl != null)
            {
                courantFinCtrl.DateChanged -= CourantFinCtrlDateChanged;
            }
            if (precedentDebutCtrl != null)
            {
                precedentDebutCtrl.DateChanged -= PrecedentDebutCtrlDateChanged;
            }
            if (precedentFinCtrl != null)
            {
                precedentFinCtrl.DateChanged -= PrecedentFinCtrlDateChanged;
            }
            if (anneeFiscaleUniqueCtrl != null)
            {
                anneeFiscaleUniqueCtrl.CheckedChanged -= AnneeFiscaleUniqueCtrlCheckedChanged;
            }
            if (anneeFlottanteCtrl != null)
            {
                anneeFlottanteCtrl.CheckedChanged -= AnneeFlottanteCtrlCheckedChanged;
            }
        }

        #region Gestion des evenements UI

        /// <summary>
        /// Editing the current start also rebuilds the whole default pair of periods, so the user
        /// only has to pick one date when starting from scratch.
        /// </summary>
        private void CourantDebutCtrlDateChanged(object sender, EventArgs e)
        {
            if (AllowChangesFromUi && Model != null)
            {
                // The start is clamped only when Year is set; the cap on the derived end below
                // applies in every case.
                if (Year.HasValue)
                {
                    // Controle l'année
                    if (courantDebutCtrl.Date < currentPeriodStartMin)
                        courantDebutCtrl.Date = currentPeriodStartMin;
                    // Writing the clamped date back into the control keeps the control and the
                    // model on the same value.
                    if (courantDebutCtrl.Date > currentPeriodMax)
                        courantDebutCtrl.Date = currentPeriodMax;
                }

                // Met l'Année Courante
                model.Courant.Debut = courantDebutCtrl.Date;

                // Example: a start of 2024-03-01 gives 2025-03-01 minus one day, which is
                // 2025-02-28; with Year 2024 this is then capped to 2024-12-31. A start in year
                // 9999 makes AddYears throw ArgumentOutOfRangeException.
                DateTime fin = courantDebutCtrl.Date.AddYears(1).AddDays(-1);

                // With no Year ever set, currentPeriodMax is still MaxValue and this cap never
                // applies.
                if (fin > currentPeriodMax)
                    fin = currentPeriodMax;

                // Following the example, the previous period becomes 2023-03-01 to 2023-12-31.
                model.Courant.Fin = fin;

                // Au cas ou l'utilisateur ne met pas encore de l'année Precedent !!!!
                model.Precedent.Debut = courantDebutCtrl.Date.AddYears(-1);
                // This uses the end computed above, so the previous end is the capped current end
                // shifted back one year, whether or not an end control is bound.
                model.Precedent.Fin = fin.AddYears(-1);
            }
        }
        /// <summary>
        /// The end is clamped against the upper bound first and then the lower bound. Example with
        /// Year 2024: 2025-06-30 becomes 2024-12-31 and 2023-05-31 becomes 2024-01-01.
        /// </summary>
        private void CourantFinCtrlDateChanged(object sender, EventArgs e)
        {
            if (Year.HasValue)
            {
                // Controle l'année
                if (courantFinCtrl.Date > currentPeriodMax)
                    courantFinCtrl.Date = currentPeriodMax;
                // Clamping happens before the guard check, so it also applies to dates pushed from
                // the model; only the write to the model depends on the flag.
                if (courantFinCtrl.Date < currentPeriodEndMin)
                    courantFinCtrl.Date = currentPeriodEndMin;
            }

            // Met l'Année Courante
            if (AllowChangesFromUi && Model != null)
                model.Courant.Fin = courantFinCtrl.Date;
        }
        /// <summary>
        /// Example with Year 2024: a previous start of 2021-07-01 is raised to 2022-01-01, and a
        /// date after 2024-12-31 is lowered to it.
        /// </summary>
        private void PrecedentDebutCtrlDateChanged(object sender, EventArgs e)
        {
            if (Year.HasValue)
            {
                // Controle l'année
                if (precedentDebutCtrl.Date < previousPeriodStartMin)
                    precedentDebutCtrl.Date = previousPeriodStartMin;
                if (precedentDebutCtrl.Date > previousPeriodMax)
                    precedentDebutCtrl.Date = previousPeriodMax;
            }

            // Met l'Année Precedente
            if (AllowChangesFromUi && Model != null)
                model.Precedent.Debut = precedentDebutCtrl.Date;
        }
        /// <summary>
        /// Example with Year 2024: a previous end of 2022-12-31 is raised to 2023-01-01, the
        /// previous end minimum.
        /// </summary>
        private void PrecedentFinCtrlDateChanged(object sender, EventArgs e)
        {
            if (Year.HasValue)
            {
                // Controle l'année
                if (precedentFinCtrl.Date > previousPeriodMax)
                    precedentFinCtrl.Date = previousPeriodMax;
                if (precedentFinCtrl.Date < previousPeriodEndMin)
                    precedentFinCtrl.Date = previousPeriodEndMin;
            }

            // Met l'Année Precedente
            if (AllowChangesFromUi && Model != null)
                model.Precedent.Fin = precedentFinCtrl.Date;
        }

        /// <summary>
        /// Pushes the model's current start into its control. It returns early when that control is
        /// unbound, so the current month count is then left unchanged as well.
        /// </summary>
        private void ModelCourantDebutChanged(object sender, EventArgs e)
        {
            if (courantDebutCtrl == null)
            {
                return;
            }

            #region Gestion Thread  UI Multi-Thread

            // The event may come from a non-UI thread, so the whole handler is re-run on the
            // control's thread.
            if (courantDebutCtrl.InvokeRequired)
            {
                courantDebutCtrl.Invoke(new Action(() => { ModelCourantDebutChanged(sender, e); }));
                return;
            }

            #endregion Gestion Thread  UI Multi-Thread

            // The flag is cleared while the control is written so CourantDebutCtrlDateChanged does
            // not rebuild both periods from a value that came from the model.
            lock (ControllerLock)
            {
                AllowChangesFromUi = false;
                courantDebutCtrl.Date = model.Courant.Debut;
                if (courantNbMoisCtrl != null)
                    courantNbMoisCtrl.Text = model.Courant.GetMonths().ToString();

                AllowChangesFromUi = true;
            }

            System.Console.WriteLine("CourantDebut: {0}. CourantFin: {1}. PrecedentDebut: {2}. PrecedentFin: {3}.", model.Courant.Debut, model.Courant.Fin, model.Precedent.Debut, model.Precedent.Fin);

        }
        /// <summary>
        /// Mirrors the start handler for the current end; both handlers refresh the same month
        /// count.
        /// </summary>
        private void ModelCourantFinChanged(object sender, EventArgs e)
        {
            if (courantFinCtrl == null)
            {
                return;
            }

            #region Gestion Thread  UI Multi-Thread

            if (courantFinCtrl.InvokeRequired)
            {
                courantFinCtrl.Invoke(new Action(() => { ModelCourantFinChanged(sender, e); }));
                return;
            }

            #endregion Gestion Thread  UI Multi-Thread

            lock (ControllerLock)
            {
                AllowChangesFromUi = false;
                courantFinCtrl.Date = model.Courant.Fin;
                if (courantNbMoisCtrl != null)
                    courantNbMoisCtrl.Text = model.Courant.GetMonths().ToString();

                AllowChangesFromUi = true;
            }
        }
        /// <summary>
        /// Pushes the previous start into its control and refreshes the previous month count under
        /// the same guard.
        /// </summary>
        private void ModelPrecedentDebutChanged(object sender, EventArgs e)
        {
            if (precedentDebutCtrl == null)
            {
                return;
            }

            #region Gestion Thread  UI Multi-Thread

            if (precedentDebutCtrl.InvokeRequired)
            {
                precedentDebutCtrl.Invoke(new Action(() => { ModelPrecedentDebutChanged(sender, e); }));
                return;
            }

            #endregion Gestion Thread  UI Multi-Thread

            lock (ControllerLock)
            {
                AllowChangesFromUi = false;
                precedentDebutCtrl.Date = model.Precedent.Debut;
                if (precedentNbMoisCtrl != null)
                    precedentNbMoisCtrl.Text = model.Precedent.GetMonths().ToString();

                AllowChangesFromUi = true;
            }
        }
        /// <summary>
        /// Pushes the previous end into its control and refreshes the previous month count under
        /// the same guard.
        /// </summary>
        private void ModelPrecedentFinChanged(object sender, EventArgs e)
        {
            if (precedentFinCtrl == null)
            {
                return;
            }

            #region Gestion Thread  UI Multi-Thread

            if (precedentFinCtrl.InvokeRequired)
            {
                precedentFinCtrl.Invoke(new Action(() => { ModelPrecedentFinChanged(sender, e); }));
                return;
            }

            #endregion Gestion Thread  UI Multi-Thread

            lock (ControllerLock)
            {
                AllowChangesFromUi = false;
                precedentFinCtrl.Date = model.Precedent.Fin;
                if (precedentNbMoisCtrl != null)
                    precedentNbMoisCtrl.Text = model.Precedent.GetMonths().ToString();

                AllowChangesFromUi = true;
            }
        }

        /// <summary>
        /// Copies the check-box state into the model whenever a model is set.
        /// </summary>
        private void AnneeFlottanteCtrlCheckedChanged(object sender, EventArgs e)
        {
            if (Model != null)
                model.AnneeFlottante = anneeFlottanteCtrl.Checked;
        }
        /// <summary>
        /// Only user changes reach the model, because model-driven updates clear the flag first.
        /// </summary>
        private void AnneeFiscaleUniqueCtrlCheckedChanged(object sender, EventArgs e)
        {
            if (AllowChangesFromUi && Model != null)
                model.AnneeFiscaleUnique = anneeFiscaleUniqueCtrl.Checked;
        }

        /// <summary>
        /// Syncs the check box and then enables the three previous-period controls only when a
        /// single fiscal year is not selected.
        /// </summary>
        private void ModelAnneeFiscaleUniqueChanged(object sender, EventArgs e)
        {
            if (anneeFiscaleUniqueCtrl == null)
            {
                return;
            }

            #region Gestion Thread  UI Multi-Thread

            if (anneeFiscaleUniqueCtrl.InvokeRequired)
            {
                anneeFiscaleUniqueCtrl.Invoke(new Action(() => { ModelAnneeFiscaleUniqueChanged(sender, e); }));
                return;
            }

            #endregion Gestion Thread  UI Multi-Thread

            lock (ControllerLock)
            {
                AllowChangesFromUi = false;
                anneeFiscaleUniqueCtrl.Checked = model.AnneeFiscaleUnique;

                AllowChangesFromUi = true;
            }

            // The Enabled changes run after the lock is released; they do not touch the guard
            // flag.
            if (precedentDebutCtrl != null)
                precedentDebutCtrl.Enabled = !model.AnneeFiscaleUnique;
            if (precedentFinCtrl != null)
                precedentFinCtrl.Enabled = !model.AnneeFiscaleUnique;
            if (precedentNbMoisCtrl != null)
                precedentNbMoisCtrl.Enabled = !model.AnneeFiscaleUnique;
        }
        /// <summary>
        /// Marshals onto the check box's thread and then mirrors the model's value into it.
        /// </summary>
        private void ModelAnneeFlottanteChanged(object sender, EventArgs e)
        {
            if (anneeFlottanteCtrl == null)
            {
                return;
            }

            #region Gestion Thread  UI Multi-Thread

            if (anneeFlottanteCtrl.InvokeRequired)
            {
                anneeFlottanteCtrl.Invoke(new Action(() => { ModelAnneeFlottanteChanged(sender, e); }));
                return;
            }

            #endregion Gestion Thread  UI Multi-Thread

            anneeFlottanteCtrl.Checked = model.AnneeFlottante;
        }

        #endregion Gestion des evenements UI

        #endregion Private Methods
    }
}
