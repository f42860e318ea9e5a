/*
 * Requires the expiration date to be no earlier than the effective date and no earlier than
 * today's local date, so a date expiring today passes. Each rule reports its own message.
 */
using System;
using FluentValidation;
using Ixdalin.CertMakerComponent.CustomControl.ViewModel;

namespace Ixdalin.CertMakerComponent.CustomControl.Validators
{
    public class DateRangeValidator : AbstractValidator<RapDateRangeViewModel>
    {
        public DateRangeValidator()
        {
            RuleFor(c => c.ExpirationDate).GreaterThanOrEqualTo(c => c.EffectiveDate).WithMessage(@"Expiration date cannot be before start date.");
            RuleFor(c => c.ExpirationDate).GreaterThanOrEqualTo(c => DateTime.Now.Date).WithMessage(@"Expiration date cannot be in the past.");
        }
    }
}
