/*
 * Runs the CloudPlatform request helpers against a running Server and reads each JSON answer as
 * raw text. The tests check record numbering, how a step is echoed back, and that an unknown
 * record gets an error reply.
 */
using System.Threading.Tasks;
using CloudPlatformServer;
using Xunit;

public class CloudPlatformTests
{
    [Fact]
    public async Task StartStepAndRawRequestWorkAgainstTheServer()
    {
        using (Server server = Server.Start(0))
        {
            // Each new server numbers its records from 1, so this first start gets recordid 1 and
            // the later raw start request gets 2.
            string started = await CloudPlatform.StartExperiment(server.Url + "start", "7", "42");
            Assert.Contains("\"recordid\":\"1\"", started);

            string step = await CloudPlatform.ExpStep(server.Url + "step", "1", "1", "10", "open", "10");
            Assert.Contains("\"stepdesc\":\"open\"", step);
            Assert.Contains("\"mode\":\"3\"", step);
            // The step text mixes non-ASCII, &, + and a backslash; the answer must echo it
            // JSON-escaped, with the backslash doubled.
            step = await CloudPlatform.ExpStep(server.Url + "step", "1", "2", "10", "开 a&b+c\\d", "20");
            Assert.Contains("\"stepdesc\":\"开 a&b+c\\\\d\",\"totalScore\":\"20\"", step);

            string raw = await CloudPlatform.SendRequest(server.Url + "start", "{\"itemID\":\"7\",\"userAutoid\":\"42\"}");
            Assert.Contains("\"recordid\":\"2\"", raw);
        }
    }

    [Fact]
    public async Task StepOfAnUnknownRecordIsAnsweredWithAnError()
    {
        using (Server server = Server.Start(0))
        {
            string step = await CloudPlatform.ExpStep(server.Url + "step", "99", "1", "10", "open", "10");
            Assert.Contains("\"code\":404", step);
        }
    }
}
