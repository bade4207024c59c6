<%@ WebService Language="C#" Class="LanvoNo.SmartBudget.Services.KSSmartService, LanvoNo.SmartBudget.Services" %>
