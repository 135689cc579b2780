/*
 * Holds three agricultural identifier strings, each raising its own change event when assigned.
 * All three start empty, and save and load exchange them under keys named after the fields. Unlike
 * the setters, load writes the fields directly, so no change events are raised while an instance
 * is being read.
 */
using System;
using Commons;
using Commons.Serialization.InstanceManipulation;
using Commons.Serialization.DAO;

namespace ZENBELIO.Data.Entreprises.Clients
{
    public class NumerosAgricoles
    {

        private string _NIM;
        private string _FADQ;

        public string NIM
        {
            get { return _NIM; }
            // Each setter raises its event on every assignment, including when the value is
            // unchanged.
            set { _NIM = value; this.NIMChanged.Raise(this); }
        }

        public string FADQ
        {
            get { return _FADQ; }
            set { _FADQ = value; this.FADQChanged.Raise(this); }
        }

        string _CodeAuth = string.Empty;
        public string CodeAuth
        {
            get { return _CodeAuth; }
            set { _CodeAuth = value; this.CodeAuthChanged.Raise(this);}
        }

        public NumerosAgricoles()
        {
            _NIM = string.Empty;
            _FADQ = string.Empty;
            _CodeAuth = string.Empty;
        }

        #region Events
        public event EventHandler NIMChanged;
        public event EventHandler FADQChanged;
        public event System.EventHandler CodeAuthChanged;
        #endregion

        #region ISerializable
        [ObjectSaver]
        private void save(InstanceInformations infos)
        {
            infos["NIM"] = _NIM;
            infos["FADQ"] = _FADQ;
            infos["CodeAuth"] = _CodeAuth;
        }

        [ObjectLoader]
        private void load(InstanceInformations infos)
        {
            _NIM = infos.Get<string>("NIM");
            _FADQ = infos.Get<string>("FADQ");
            _CodeAuth = infos.Get<string>("CodeAuth");
        }
        #endregion
    }
}
