// Files of NorlaNex.Suit.IM.CpCommon write a bare `ClientService.Proxy`; this alias makes that name the namespace
// Norlanex.JiHua.Common.ClientService in every file of the program, so both spellings reach the one Proxy.
global using ClientService = Norlanex.JiHua.Common.ClientService;
