/*
 * Holds one SequenceIDGenerator per Sequences value and moves their current IDs to and from
 * SequenceDao, keyed by the enum's integer value. GetSequence and SetSequence create generators on
 * first use. LoadSequences resets the existing generators, then sets all three from stored values.
 * SaveSequences writes back only the generators already in the dictionary.
 */
using System;
using System.Collections.Generic;
using ZENBELIO.Data;
using ZENBELIO.Data.Dao;

namespace ZENBELIO.Core.Managers
{
    public class SequenceIDGeneratorManager
    {
        public enum Sequences
        {
            // Ne pas modifier l'ordre des sequences qui sont conservées dans la table des séquences par leur type id (voir ZENBELIO.Data.Dao.SequenceDao)
            Ligne,
            SousLigne,
            Detail
        }

        private readonly Dictionary<Sequences, SequenceIDGenerator> _sequences;

        private readonly SequenceDao _sequenceDao;

        public SequenceIDGeneratorManager(SequenceDao sequenceDao)
        {
            if (sequenceDao == null) { throw new ArgumentNullException("sequenceDao"); }

            _sequenceDao = sequenceDao;
            _sequences = new Dictionary<Sequences, SequenceIDGenerator>();
        }

        public void LoadSequences()
        {
            ResetAll();

            // Ligne, SousLigne and Detail are read as type IDs 0, 1 and 2.
            foreach (Sequences seqType in Enum.GetValues(typeof(Sequences)))
            {
                SetSequence(seqType, _sequenceDao.ReadCurrentID((int)seqType));
            }
        }

        public void SaveSequences()
        {
            // A sequence that was never requested, loaded or set has no generator, so nothing is
            // written for it.
            foreach (var sequenceType in _sequences.Keys)
            {
                _sequenceDao.SetCurrentID((int)sequenceType, _sequences[sequenceType].Current);
            }
        }

        public SequenceIDGenerator GetSequence(Sequences sequence)
        {
            if (!_sequences.ContainsKey(sequence))
            {
                _sequences.Add(sequence, new SequenceIDGenerator());
            }

            return _sequences[sequence];
        }

        public void SetSequence(Sequences sequence, uint id)
        {
            if (!_sequences.ContainsKey(sequence))
            {
                _sequences.Add(sequence, new SequenceIDGenerator());
            }

            _sequences[sequence].Reset(id);
        }

        public void ResetAll()
        {
            // Only generators already in the dictionary are reset; none are created here.
            foreach (var sequence in _sequences.Values)
            {
                sequence.Reset();
            }
        }
    }
}
