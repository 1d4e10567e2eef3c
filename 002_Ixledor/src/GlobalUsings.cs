// Some files name the service proxy's namespace from Ixledor.ServiceComms as IxledorNOWServiceClient.X.
global using IxledorNOWServiceClient = Ixledor.ServiceComms.IxledorNOWServiceClient;
