/*
 * Carries a login exchange: the request sends a username, password, a Guid and a machine name, and
 * the response returns whether authentication succeeded, a token and an Agent of type PrintAgent.
 * Only members marked DataMember cross DataContract serialization.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace PrintAgent.Models
{
    [DataContract]
    public class AuthenticateRequest
    {
        [JsonConstructor]
        public AuthenticateRequest() { }
        [DataMember]
        public string Username { get; set; }
        [DataMember]
        public string Password { get; set; }
        [DataMember]
        public Guid UId { get; set; }
        [DataMember]
        public string MachineName { get; set; }
    }
    [DataContract]
    public class AuthenticateResponse
    {
        [JsonConstructor]
        public AuthenticateResponse() { }
        [DataMember]
        public bool IsAuthenticated { get; set; }
        [DataMember]
        public string Token { get; set; }
        [DataMember]
        public PrintAgent Agent { get; set; }
    }
}
