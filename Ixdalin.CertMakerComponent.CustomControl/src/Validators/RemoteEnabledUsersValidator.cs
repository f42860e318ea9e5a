/*
 * Fails unless at least one user in the potential users list is selected, using FluentValidation's
 * default message.
 */
using FluentValidation;
using Ixdalin.CertMakerComponent.CustomControl.ViewModel;

namespace Ixdalin.CertMakerComponent.CustomControl.Validators
{
    public class RemoteEnabledUsersValidator : AbstractValidator<RapUsersViewModel>
    {
        public RemoteEnabledUsersValidator()
        {
            RuleFor(u => u.PotentialUsersList.SelectionCount).GreaterThan(0);

        }
    }
}
