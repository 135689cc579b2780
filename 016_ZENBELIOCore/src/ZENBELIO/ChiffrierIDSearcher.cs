/*
 * Builds three lookup tables keyed by InstanceID, one each for a chiffrier's lignes, sous-lignes
 * and details, by walking its sections, then each section's lignes, each ligne's sous-lignes and
 * each sous-ligne's details. The Get methods return the match or null. The TryGet methods return a
 * bool and set the out value to the match or to null. The tables are filled only in the
 * constructor, so items added to the chiffrier afterwards are not found. A repeated InstanceID
 * within one table makes the constructor throw, except when the repeated detail is a
 * DetailImmobilisation, which is skipped.
 */
using System;
using System.Collections.Generic;

namespace ZENBELIO
{
    public class ChiffrierIDSearcher
    {
        /// <summary>
        /// The three tables are separate, so one InstanceID can appear in more than one of them.
        /// GetItem and TryGetItem settle that by checking lignes, then sous-lignes, then details.
        /// </summary>
        private Dictionary<uint, ZENBELIO.Data.Chiffrier.ILigne> _Lignes;

        private Dictionary<uint, ZENBELIO.Data.Chiffrier.ISousLigne> _SousLignes;

        private Dictionary<uint, ZENBELIO.Data.Chiffrier.Details.IDetail> _Details;

        public ChiffrierIDSearcher(ZENBELIO.Data.Chiffrier.IChiffrier _Chiffrier)
        {
            // A null chiffrier throws ArgumentNullException before any table is built.
            if (_Chiffrier == null)
	        {
                throw new ArgumentNullException("_Chiffrier");
	        }

            _Lignes = new Dictionary<uint, ZENBELIO.Data.Chiffrier.ILigne>();
            _SousLignes = new Dictionary<uint, ZENBELIO.Data.Chiffrier.ISousLigne>();
            _Details = new Dictionary<uint,ZENBELIO.Data.Chiffrier.Details.IDetail>();

            // The tables must already exist here, because every mapping method adds into them.
            MapIDs(_Chiffrier);
        }

        /// <summary>
        /// Example: if ID 7 is both a ligne and a detail, GetItem(7) returns the ligne, while
        /// GetDetail(7) still returns the detail.
        /// </summary>
        public ZENBELIO.Data.Chiffrier.IChiffrierItem GetItem(uint _InstanceID)
        {
            if (_Lignes.ContainsKey(_InstanceID) == true)
            {
                return _Lignes[_InstanceID];
            }

            if (_SousLignes.ContainsKey(_InstanceID) == true)
            {
                return _SousLignes[_InstanceID];
            }

            if (_Details.ContainsKey(_InstanceID) == true)
            {
                return _Details[_InstanceID];
            }

            // Null means the ID is in none of the three tables.
            return null;
        }


        public ZENBELIO.Data.Chiffrier.ILigne GetLigne(uint _InstanceID)
        {
            if (_Lignes.ContainsKey(_InstanceID) == true)
            {
                return _Lignes[_InstanceID];
            }

            return null;
        }

        public ZENBELIO.Data.Chiffrier.ISousLigne GetSousLigne(uint _InstanceID)
        {
            if (_SousLignes.ContainsKey(_InstanceID) == true)
            {
                return _SousLignes[_InstanceID];
            }

            return null;
        }

        public ZENBELIO.Data.Chiffrier.Details.IDetail GetDetail(uint _InstanceID)
        {
            if (_Details.ContainsKey(_InstanceID) == true)
            {
                return _Details[_InstanceID];
            }

            return null;
        }

        /// <summary>
        /// Uses the same check order as GetItem, and the out value is null whenever false is
        /// returned.
        /// </summary>
        public bool TryGetItem(uint _InstanceID, out ZENBELIO.Data.Chiffrier.IChiffrierItem _Item)
        {
            if (_Lignes.ContainsKey(_InstanceID) == true)
            {
                _Item = _Lignes[_InstanceID];
                return true;
            }

            if (_SousLignes.ContainsKey(_InstanceID) == true)
            {
                _Item = _SousLignes[_InstanceID];
                return true;
            }

            if (_Details.ContainsKey(_InstanceID) == true)
            {
                _Item = _Details[_InstanceID];
                return true;
            }

            _Item = null;
            return false;
        }

        public bool TryGetLigne(uint _InstanceID, out ZENBELIO.Data.Chiffrier.ILigne _Ligne)
        {
            if (_Lignes.ContainsKey(_InstanceID) == true)
            {
                _Ligne = _Lignes[_InstanceID];
                return true;
            }

            _Ligne = null;
            return false;
        }

        public bool TryGetSousLigne(uint _InstanceID, out ZENBELIO.Data.Chiffrier.ISousLigne _SousLigne)
        {
            if (_SousLignes.ContainsKey(_InstanceID) == true)
            {
                _SousLigne = _SousLignes[_InstanceID];
                return true;
            }

            _SousLigne = null;
            return false;
        }

        public bool TryGetDetail(uint _InstanceID, out ZENBELIO.Data.Chiffrier.Details.IDetail _Detail)
        {
            if (_Details.ContainsKey(_InstanceID) == true)
            {
                _Detail = _Details[_InstanceID];
                return true;
            }

            _Detail = null;
            return false;
        }

        private void MapIDs(ZENBELIO.Data.Chiffrier.IChiffrier _Chiffrier)
        {
            foreach (var _Section in _Chiffrier.Sections)
            {
                MapSection(_Section);
            }
        }

        private void MapSection(ZENBELIO.Data.Chiffrier.ISection _Section)
        {
            foreach (var _Ligne in _Section.Lignes)
            {
                // Dictionary.Add throws ArgumentException when two lignes share an InstanceID,
                // which aborts construction. Each ligne is added before its sous-lignes are
                // walked.
                _Lignes.Add(_Ligne.InstanceID, _Ligne);
                MapLigne(_Ligne);
            }
        }

        private void MapLigne(ZENBELIO.Data.Chiffrier.ILigne _Ligne)
        {
            foreach (var _SousLigne in _Ligne.SousLignes)
            {
                // A repeated sous-ligne InstanceID throws here as well, even when the two
                // sous-lignes sit under different lignes.
                _SousLignes.Add(_SousLigne.InstanceID, _SousLigne);
                MapSousLigne(_SousLigne);
            }
        }

        private void MapSousLigne(ZENBELIO.Data.Chiffrier.ISousLigne _SousLigne)
        {
            foreach (var _Detail in _SousLigne.Details)
            {
                // A DetailImmobilisation whose InstanceID is already mapped, from any sous-ligne,
                // is skipped, so the first detail mapped with that ID stays. A repeated ID on any
                // other detail type reaches Add and throws.
                ZENBELIO.Data.Chiffrier.Details.DetailImmobilisation _DetailImmobilisation
                    = _Detail as ZENBELIO.Data.Chiffrier.Details.DetailImmobilisation;
                if (_DetailImmobilisation != null
                    && _Details.ContainsKey(_Detail.InstanceID) == true)
                {
                    continue;
                }

                _Details.Add(_Detail.InstanceID, _Detail);
            }
        }

    }
}
