using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

/// <summary>The InvPPC stand-in (stubs/InvPPC) run with mono on a free loopback port, with a product table of the test's own.</summary>
public sealed class ServidorInvPPC : IDisposable
{
	public readonly string Recebidos = Path.Combine(Path.GetTempPath(), "InvPPC-" + Guid.NewGuid().ToString("N"));
	public readonly int Porta;
	public readonly List<string> Linhas = new List<string>();
	private readonly Process Processo;

	public ServidorInvPPC(string Produtos)
	{
		Directory.CreateDirectory(Recebidos);
		string Tabela = Path.Combine(Recebidos, "Tabela.xml");
		File.WriteAllText(Tabela, "<?xml version=\"1.0\" standalone=\"yes\"?><InvPocket>" + Produtos + "</InvPocket>");
		string Executavel = Path.GetFullPath(Path.Combine(Programa.Pasta, "../../../../stubs/InvPPC/bin/Debug/net48/InvPPC.exe"));
		// Port 0 lets the system choose a free port; the server reports the one it got on its
		// first output line.
		Processo = Process.Start(new ProcessStartInfo("mono", "\"" + Executavel + "\" \"" + Tabela + "\" 0 \"" + Recebidos + "\"")
		{
			UseShellExecute = false,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
		});
		try
		{
			// The port is the second field of that line split on ':' or ','. If reading or parsing
			// fails, the process is killed and the folder removed before rethrowing.
			Porta = int.Parse(Processo.StandardOutput.ReadLine().Split(':', ',')[1]);
		}
		catch
		{
			Dispose();
			throw;
		}
		// Keeps draining standard output for the server's whole life, so every later line lands in
		// Linhas.
		new Thread(() =>
		{
			string Linha;
			while ((Linha = Processo.StandardOutput.ReadLine()) != null)
				lock (Linhas)
					Linhas.Add(Linha);
		}) { IsBackground = true }.Start();
	}

	/// <summary>Waits a few seconds at most for what InvPPC prints or stores as the packages arrive.</summary>
	public bool Espera(Func<bool> Condicao)
	{
		// 100 tries 50 ms apart: about five seconds. The condition runs under the same lock the
		// reader thread takes.
		for (int I = 0; I < 100; I++, Thread.Sleep(50))
			lock (Linhas)
				if (Condicao())
					return true;
		return false;
	}

	public void Dispose()
	{
		if (!Processo.HasExited)
			Processo.Kill();
		Processo.WaitForExit();
		if (Directory.Exists(Recebidos))
			Directory.Delete(Recebidos, true);
	}
}
