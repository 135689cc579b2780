/*
 * Holds the four control repositories built by the factory, together with the zone bookkeeping
 * FormManager relies on: which zone each control type lives in, the manager of each zone and the
 * default control of each zone. A zone is set up lazily, through the IFormInitializer, the first
 * time a control is registered into it, and the zone with Document location is kept as
 * DocumentZone. Lookups use dictionary indexers, so asking for an unregistered type or zone throws
 * KeyNotFoundException.
 */
using Commons.FormManagement.ControlRepository;
using Commons.FormManagement.ObjectManipulation;
using Commons.FormManagement.Screen;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Commons.FormManagement
{
    internal class FormManagerControls
    {
        private readonly IFormInitializer formInitializer;

        /// <summary>
        /// One manager per zone, created by initializeZone on the first registration into that
        /// zone.
        /// </summary>
        private readonly IDictionary<Zone, IZoneManager> zones;
        /// <summary>
        /// Each control type lives in exactly one zone; registering it again throws
        /// ArgumentException from Add.
        /// </summary>
        private readonly IDictionary<Type, Zone> controlZones;
        /// <summary>
        /// At most one default control type per zone.
        /// </summary>
        private readonly IDictionary<Zone, Type> zoneDefaultControls;

        public IControlRepository ControlRepository { get; private set; }
        public IControlRepository<ObjectSelector> ObjectSelectorSingleControlRepository { get; private set; }
        public IControlRepository<ObjectSelectorMultiple> ObjectSelectorMultipleControlRepository { get; private set; }
        public IControlRepository<ObjectModifier> ObjectModifierControlRepository { get; private set; }

        public Zone DocumentZone { get; private set; }
        
        public FormManagerControls(IControlRepositoryFactory controlRepositoryFactory, IFormInitializer formInitializer)
        {
            this.ControlRepository = controlRepositoryFactory.BuildRepository();
            this.ObjectSelectorSingleControlRepository = controlRepositoryFactory.BuildRepository<ObjectSelector>();
            this.ObjectSelectorMultipleControlRepository = controlRepositoryFactory.BuildRepository<ObjectSelectorMultiple>();
            this.ObjectModifierControlRepository = controlRepositoryFactory.BuildRepository<ObjectModifier>();
            this.formInitializer = formInitializer;
            zones = new Dictionary<Zone, IZoneManager>();
            controlZones = new Dictionary< Type, Zone>();
            zoneDefaultControls = new Dictionary<Zone, Type>();
            // Stays null until a zone with Document location is initialized.
            DocumentZone = null;
        }

        public IEnumerable<Zone> Zones { get { return zones.Keys; } }
        public IEnumerable<Type> DefaultControls { get { return zoneDefaultControls.Values; } }

        public Zone GetZone(Type controlType)
        {
            return this.controlZones[controlType];
        }
        
        public IZoneManager GetZoneManager(Zone zone)
        {
            return zones[zone];
        }

        public IZoneManager GetZoneManager(Type controlType)
        {
            // Two lookups chained: control type to zone, then zone to manager; either can throw
            // KeyNotFoundException.
            return this.GetZoneManager(this.GetZone(controlType));
        }

        public IZoneManager DocumentZoneManager
        {
            get
            {
                return GetZoneManager(DocumentZone);
            }
        }

        public IEnumerable<IZoneManager> Managers { get { return zones.Values; } }

        public void InitializeContainer(Control container)
        {
            formInitializer.InitializeContainer(container);
        }

        public void RegisterControl<TControl>(Zone zone, string displayName, bool isDefault)
            where TControl : Control
        {
            // The zone must have a manager before any control is mapped to it, because Show later
            // looks that manager up by control type.
            if(!this.isZoneInitialized(zone))
            {
                this.initializeZone(zone);
            }
            // Runs before the repository registration, so a duplicate control type throws here and
            // leaves the repository untouched.
            this.controlZones.Add(typeof(TControl), zone);
            this.ControlRepository.Register<TControl, TControl>(displayName);
            if(isDefault)
            {
                // A later default replaces an earlier one: registering A and then B as defaults in
                // zone Z leaves B, and only B is shown on start-up and after CloseAll.
                if(zoneDefaultControls.ContainsKey(zone))
                {
                    this.zoneDefaultControls[zone] = typeof(TControl);
                }
                else
                {
                    this.zoneDefaultControls.Add(zone, typeof(TControl));
                }
            }
        }

        public void AddSelectorSingle<TObject, TSelector>() where TSelector : ObjectSelector
        {
            ObjectSelectorSingleControlRepository.Register<TObject, TSelector>();
        }

        public void AddSelectorMultiple<TObject, TSelector>() where TSelector : ObjectSelectorMultiple
        {
            ObjectSelectorMultipleControlRepository.Register<TObject, TSelector>();
        }

        public void AddModifier<TObject, TModifier>() where TModifier : ObjectModifier
        {
            ObjectModifierControlRepository.Register<TObject, TModifier>();
        }

        private bool isZoneInitialized(Zone zone)
        {
            return zones.ContainsKey(zone);
        }
        
        private void initializeZone(Zone zone)
        {
            var zoneManager = formInitializer.InitializeZone(zone);
            zones.Add(zone, zoneManager);
            // If several zones have Document location, DocumentZone ends up as the last one
            // initialized.
            if(zone.Location == ZoneLocation.Document)
            {
                DocumentZone = zone;
            }
        }

        internal void Clear()
        {
            // All four repositories are cleared, but their registrations remain, so FormManager
            // can show default controls again right away.
            this.ControlRepository.Clear();
            this.ObjectSelectorSingleControlRepository.Clear();
            this.ObjectSelectorMultipleControlRepository.Clear();
            this.ObjectModifierControlRepository.Clear();
        }
    }
}
