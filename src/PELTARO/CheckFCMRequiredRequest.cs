/*
 * Wraps one server check as a request object: Request forwards the account id and profile token to
 * ClientProtocol with a private callback, and that callback stores validated, age and isRequired
 * before setting m_isDone.
 */
namespace PELTARO
{
    public class CheckFCMRequiredRequest : BaseRequest
    {
        public string accountId { get; private set; }
        public string provideProfileToken { get; private set; }

        public bool validated { get; private set; }

        public int age { get; private set; }

        public bool isRequired { get; private set; }

        public CheckFCMRequiredRequest(string accountId, string provideProfileToken)
        {
            this.accountId = accountId;
            this.provideProfileToken = provideProfileToken;
        }
        
        public override void Request()
        {
            base.Request();

            ClientProtocol.Instance.CheckFCMRequired(accountId, provideProfileToken, onFMCRequiredCallback, this);
        }

        private void onFMCRequiredCallback(string accountId, bool validated, int age, bool isRequired)
        {
            this.validated = validated;
            this.age = age;
            this.isRequired = isRequired;

            // This is set only after the three results are stored, so the request is never flagged
            // done with unassigned values.
            m_isDone = true;
        }
    }
}
