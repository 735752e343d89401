/*
 * Holds a read-only snapshot of the security flag and policy content copied from a registration
 * response; only code inside the assembly can build it.
 */
namespace AlviRel.Agent.Services
{
  using AlviRel.Agent.Services.SecureApp;

  public class CaldenexRegistration
  {
    public bool SecurityEnabled { get; }

    public bool HasPolicyContent { get; }

    public string PolicyFileContent { get; }

    internal CaldenexRegistration(RegistrationResponseMessage registrationMessage)
    {
      this.SecurityEnabled = registrationMessage.SecurityEnabled;
      this.HasPolicyContent = registrationMessage.HasPolicyContent;
      this.PolicyFileContent = registrationMessage.PolicyFileContent;
    }
  }
}
