using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZENBELIO.Controls.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Dette;
using ZENBELIO.Data.Chiffrier.Immobilisation;

namespace ZENBELIO.UI.Chiffrier
{
    /// <summary>
    /// The details panel under the chiffrier grid. It shows the details of the selected line in the
    /// view made for their kind (stocks, placements, fixed assets, debts...), chosen by the detail
    /// type the collection holds, and passes on the loan and fixed-asset calculator requests of
    /// those views. Lines without details (or of a kind no view shows) leave the panel empty.
    /// </summary>
    public class DetailsWrapper : UserControl
    {
        /// <summary>
        /// The views by detail type. The most derived detail types come first where a view is
        /// made for a subclass.
        /// </summary>
        private static readonly Dictionary<Type, Func<DetailsView>> viewFactories = new Dictionary<Type, Func<DetailsView>>
        {
            { typeof(DetailDefault), () => new DetailsDefaultList() },
            { typeof(DetailDefaultPartie), () => new DetailsDefaultPartieList() },
            { typeof(DetailCirculation), () => new DetailsCirculationList() },
            { typeof(DetailDetteCourtTerme), () => new DetailsDetteCourtTermeList() },
            { typeof(DetailActions), () => new DetailActionView() },
            { typeof(DetailActionsRachetables), () => new DetailsActionsRachetablesView() },
            { typeof(DetailDetteLongTerme), () => new DetailDetteLongTermeView() },
            { typeof(DetailObligation), () => new DetailObligationView() },
            { typeof(DetailApportReporte), () => new DetailApportReporteView() },
            { typeof(DetailImmobilisation), () => new DetailsImmobilisationList() },
            { typeof(DetailPlacement), () => new DetailsPlacementList() },
            { typeof(DetailPlacementAvecCourtTerme), () => new DetailsPlacementAvecCourtTermeList() },
            { typeof(DetailPlacementAvecJusteValeur), () => new DetailsPlacementAvecJusteValeurList() },
            { typeof(DetailPlacementAvecGainLatent), () => new DetailsPlacementAvecGainLatentList() },
            { typeof(DetailPlacementParts), () => new DetailsPlacementPartsList() },
            { typeof(DetailStock), () => new DetailsStockList() },
            { typeof(DetailStockAgricole), () => new DetailsStockAgricoleList() },
            { typeof(DetailStockAgricoleRevente), () => new DetailsStockAgricoleReventeList() },
        };

        private readonly Dictionary<Type, DetailsView> views = new Dictionary<Type, DetailsView>();
        private DetailsView currentView;
        private IDetails details;

        public DetailsWrapper()
        {
            MaxHeight = 80;
        }

        /// <summary>
        /// Height the chiffrier view leaves to this panel under its grid.
        /// </summary>
        public int MaxHeight { get; set; }

        public event EventHandler<DettePortionCourtTermeEventArgs> CalculPortionCourtTermeRequested;
        public event EventHandler<ImmoAmortissementEventArgs> CalculImmobilisationRequested;

        public IDetails Details
        {
            get { return details; }
            set
            {
                if (currentView != null)
                {
                    // Hidden first: a view left without details must not paint its totals.
                    currentView.Visible = false;
                    currentView.Details = null;
                }
                details = value;
                currentView = details == null ? null : GetView(DetailType(details));
                if (currentView != null)
                {
                    currentView.Details = details;
                    currentView.Visible = true;
                }
            }
        }

        /// <summary>
        /// The detail type T of the collection's IDetails&lt;T&gt;; null for a collection that
        /// holds no typed details (NoDetails).
        /// </summary>
        private static Type DetailType(IDetails details)
        {
            Type typed = details.GetType().GetInterfaces()
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDetails<>));
            return typed == null ? null : typed.GetGenericArguments()[0];
        }

        /// <summary>
        /// One view per detail type, made the first time that type is shown and kept.
        /// </summary>
        private DetailsView GetView(Type detailType)
        {
            if (detailType == null)
                return null;
            DetailsView view;
            if (views.TryGetValue(detailType, out view))
                return view;
            Func<DetailsView> factory;
            if (!viewFactories.TryGetValue(detailType, out factory))
                return null;

            view = factory();
            view.Dock = DockStyle.Fill;
            view.Visible = false;
            Hook(view);
            views.Add(detailType, view);
            Controls.Add(view);
            return view;
        }

        private void Hook(DetailsView view)
        {
            if (view is DetailDetteLongTermeView)
                ((DetailDetteLongTermeView)view).CalculPortionCourtTermeRequested += OnCalculPortionCourtTermeRequested;
            if (view is DetailObligationView)
                ((DetailObligationView)view).CalculPortionCourtTermeRequested += OnCalculPortionCourtTermeRequested;
            if (view is DetailApportReporteView)
                ((DetailApportReporteView)view).CalculPortionCourtTermeRequested += OnCalculPortionCourtTermeRequested;
            if (view is DetailsImmobilisationList)
                ((DetailsImmobilisationList)view).CalculImmobilisationRequested += OnCalculImmobilisationRequested;
        }

        private void OnCalculPortionCourtTermeRequested(object sender, DettePortionCourtTermeEventArgs e)
        {
            CalculPortionCourtTermeRequested?.Invoke(this, e);
        }

        private void OnCalculImmobilisationRequested(object sender, ImmoAmortissementEventArgs e)
        {
            CalculImmobilisationRequested?.Invoke(this, e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (currentView != null)
                currentView.Focus();
        }
    }
}
