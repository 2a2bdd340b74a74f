// Stand-in for the document-management service: dotnet run --project stubs/WipDmService -- --urls http://127.0.0.1:5080
WipDmService.ServiceApp.Create(args).Run();
