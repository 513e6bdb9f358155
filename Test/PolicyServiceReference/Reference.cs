namespace Test.PolicyServiceReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="PolicyServiceReference.IPolicyService")]
    public interface IPolicyService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPolicyService/FindBy", ReplyAction="http://tempuri.org/IPolicyService/FindByResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(global::Model.Queries.MotorPolicyQuery))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(global::Model.Queries.PolicyQuery))]
        global::Model.Policy[] FindBy(global::Lib.Query.LiteQuery<global::Model.Policy> query);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPolicyService/FindByPredefined", ReplyAction="http://tempuri.org/IPolicyService/FindByPredefinedResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(global::Model.Queries.MotorPolicyQuery))]
        global::Model.Policy[] FindByPredefined(global::Model.Queries.PolicyQuery query);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class PolicyServiceClient : System.ServiceModel.ClientBase<IPolicyService>, IPolicyService {
        
        public PolicyServiceClient() {
        }
        
        public PolicyServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public PolicyServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public PolicyServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public PolicyServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public global::Model.Policy[] FindBy(global::Lib.Query.LiteQuery<global::Model.Policy> query) {
            return base.Channel.FindBy(query);
        }
        
        public global::Model.Policy[] FindByPredefined(global::Model.Queries.PolicyQuery query) {
            return base.Channel.FindByPredefined(query);
        }
    }
}
