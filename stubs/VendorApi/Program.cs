// Stand-in for the vendor API server: GET /User/GetAndroidMeta answers, as plain text, the version code it was
// started with (--VersionCode N).
var app = WebApplication.Create(args);
app.MapGet("/User/GetAndroidMeta", () => app.Configuration["VersionCode"]);
app.Run();
