using System;
using System.IO;
using System.Linq;
using PhotonStandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class AwayTeamJobsTests
{
    [Fact]
    public void Probe()
    {
        var log = new System.Text.StringBuilder();
        var sw = System.Diagnostics.Stopwatch.StartNew();
        using (var run = new GameRun())
        {
            InGame.Start(run, 0);
            log.AppendLine("start " + sw.ElapsedMilliseconds);
            PLPlayer player = InGame.LocalPlayer();
            PLPawn pawn = player.GetPawn();
            log.AppendLine("pos " + pawn.transform.position + " ship " + pawn.CurrentShip + " tli " + player.MyCurrentTLI + " sub " + player.SubHubID + " health " + pawn.Health + "/" + pawn.MaxHealth);
            run.Frames(60);
            log.AppendLine("60f " + sw.ElapsedMilliseconds + " pos " + pawn.transform.position + " ship " + pawn.CurrentShip);
            Engine.SetKey(KeyCode.W, true);
            run.Frames(30);
            Engine.SetKey(KeyCode.W, false);
            log.AppendLine("W pos " + pawn.transform.position + " stamina " + pawn.MyController.Stamina);
            Engine.SetKey(KeyCode.LeftShift, true);
            Engine.SetKey(KeyCode.W, true);
            run.Frames(60);
            Engine.SetKey(KeyCode.W, false);
            Engine.SetKey(KeyCode.LeftShift, false);
            log.AppendLine("sprint pos " + pawn.transform.position + " stamina " + pawn.MyController.Stamina);
            Engine.SetKey(KeyCode.F, true); run.Frames(1); Engine.SetKey(KeyCode.F, false); run.Frames(1);
            log.AppendLine("flash " + pawn.Flashlight.enabled);
            log.AppendLine("items " + string.Join(",", player.MyInventory.AllItems.Select(i => i.GetType().Name + ":" + i.EquipID)));
            log.AppendLine("errors " + run.Errors.Count + " " + string.Join("\n", run.Errors.Take(3)));
            run.Errors.Clear();
            run.Frames(300);
            log.AppendLine("items " + string.Join(",", player.MyInventory.AllItems.Select(i => i.GetType().Name + ":" + i.EquipID)));
            Engine.SetKey(KeyCode.Alpha1, true); run.Frames(1); Engine.SetKey(KeyCode.Alpha1, false); run.Frames(2);
            log.AppendLine("active " + player.MyInventory.ActiveItem);
            LocalCloud.ClearRecord();
            Engine.SetKey(KeyCode.Mouse0, true); run.Frames(1); Engine.SetKey(KeyCode.Mouse0, false); run.Frames(5);
            log.AppendLine("rpcs " + string.Join(",", LocalCloud.Rpcs.Select(r => r.methodName)));
            log.AppendLine("errors " + run.Errors.Count + " " + string.Join("\n", run.Errors.Take(3)));
            run.Errors.Clear();
            pawn.photonView.RPC("TakeDamage", PhotonTargets.All, 30f, true, -1);
            run.Frames(2);
            log.AppendLine("hp " + pawn.Health);
            pawn.photonView.RPC("TakeDamage", PhotonTargets.All, 300f, true, -1);
            run.Frames(10);
            log.AppendLine("dead " + pawn.IsDead + " menus " + string.Join(",", PLNetworkManager.Instance.MainMenu.ActiveMenus.Select(m => m.GetType().Name)));
            run.Frames(120);
            log.AppendLine("after " + (player.GetPawn() == pawn) + " " + sw.ElapsedMilliseconds);
            log.AppendLine("errors " + run.Errors.Count + " " + string.Join("\n", run.Errors.Take(3)));
            File.WriteAllText("/tmp/aw/probe.txt", log.ToString());
        }
    }
}
