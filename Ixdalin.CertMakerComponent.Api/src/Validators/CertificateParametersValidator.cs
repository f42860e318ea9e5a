/*
 * Rejects certificate parameters that have no type, that expire before their effective date or
 * before today, or that enable no connection at all.
 */
using FluentValidation;

namespace Ixdalin.CertMakerComponent.Api.Validators
{
    public class CertificateParametersValidator : AbstractValidator<CertificateParameters>
    {
        public CertificateParametersValidator()
        {
            RuleFor(c => c.CertificateType).NotEmpty();
            RuleFor(c => c.ExpirationDate).GreaterThanOrEqualTo(c => c.EffectiveDate);
            // DateTime.Now.Date is midnight today, local time, so an expiration date of today
            // still passes.
            RuleFor(c => c.ExpirationDate).GreaterThanOrEqualTo(c => System.DateTime.Now.Date);
            // Network must be enabled only when both Wyless and cloud are off. For example, Wyless
            // alone passes, while all three off fails.
            RuleFor(c => c.EnableNetworkConnection).Equal(true).When(c => c.EnableWylessConnection == false && c.EnableCloudConnection == false);
        }
    }
}
