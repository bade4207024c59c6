// The client's result types are the web-service proxy's (KSCommon.Services). Many files also import
// LanvoNo.SmartBudget.WelraLor, whose shared library has classes of the same names; these aliases
// make the unqualified names mean the proxy types in every file of the client.
global using ServerResult = global::KSCommon.Services.ServerResult;
global using ServerQueryResult = global::KSCommon.Services.ServerQueryResult;
