/*
 * Validator base that uses the model itself as the work object, so no clone is made.
 */
using System;

namespace ZENBELIO.Data.Validators
{
    public abstract class ValidatorNoCloneBase<T> : ValidatorBase<T>
        where T : ICloneable
    {
        public ValidatorNoCloneBase(T _Model)
            : base(_Model, _Model)
        {
        }
    }
}
