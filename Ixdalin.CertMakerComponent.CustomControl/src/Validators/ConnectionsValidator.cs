/*
 * FluentValidation rule that fails, with the given message, when none of the network, cell and
 * cloud connection flags is enabled.
 */
using FluentValidation;
using Ixdalin.CertMakerComponent.CustomControl.ViewModel;

namespace Ixdalin.CertMakerComponent.CustomControl.Validators
{
    public class ConnectionsValidator : AbstractValidator<RapConnectionsViewModel>
    {
        public ConnectionsValidator()
        {
            RuleFor(c => c.IsNetworkConnectionEnabled).Equal(true).When(c => c.IsWylessConnectionEnabled == false && c.IsCloudConnectionEnabled == false).WithMessage("At least one connection type must be selected");

        }
    }
}
