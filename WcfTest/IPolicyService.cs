/*
 * WCF contract with two operations returning policies, from either a generic lite query or a
 * predefined policy query.
 */
using System.ServiceModel;
using Model;
using Model.Queries;
using Lib.Query;

namespace WcfTest
{
    [ServiceContract]
    public interface IPolicyService
    {
        [OperationContract]
        Policy[] FindBy(LiteQuery<Policy> query);
        [OperationContract]
        Policy[] FindByPredefined(PolicyQuery query);
    }
}
