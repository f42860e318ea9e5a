/*
 * Lets FluentValidation obtain validators from the SimpleIoc default container; a resolved object
 * that is not an IValidator comes back as null.
 */
using System;
using FluentValidation;
using GalaSoft.MvvmLight.Ioc;

namespace Ixdalin.CertMakerComponent.CustomControl.Validators
{
    public class ValidatorFactory : ValidatorFactoryBase
    {
        public override IValidator CreateInstance(Type validatorType)
        {
           return SimpleIoc.Default.GetInstance(validatorType) as IValidator;
        }
    }
}
