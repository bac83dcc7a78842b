/*
 * Checks that Diccionario translates menu labels. Choosing a language retranslates every label
 * from its textoIngles, and the choice survives a restart. A word missing from the table keeps its
 * text, and the plain lookup returns null for it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DiccionarioTests
{
	[Fact]
	public void ElEspanolTraduceTodasLasEtiquetas_YSeAplicaAlVolverAEmpezar()
	{
		using (var s = new Sesion())
		{
			string pantalla = s.Correr("click MenuOpciones ClicEspanol", "screen");
			Assert.Contains("Label BotonPlay: Jugar", pantalla);
			Assert.Contains("Label BotonOptions: Opciones", pantalla);
			Diccionario d = Sesion.Componente<Diccionario>("MenuOpciones");
			// Every registered label must show the translation of its English source text.
			Assert.All(d.todosLabels, l => Assert.Equal(d.Traductor(l.textoIngles), l.text));

			s.Reiniciar();
			Assert.Contains("Label BotonPlay: Jugar", s.Correr("screen"));
			Assert.Equal(Diccionario.Idioma.Espanol, Sesion.Componente<Diccionario>("MenuOpciones").idioma);

			Assert.Contains("Label BotonPlay: Play", s.Correr("click MenuOpciones ClicIngles", "screen"));
		}
	}

	[Fact]
	public void UnaPalabraSinTraduccionQuedaComoEstaba()
	{
		using (var s = new Sesion())
		{
			s.Correr("click MenuOpciones ClicChino");
			Diccionario d = Sesion.Componente<Diccionario>("MenuOpciones");
			UILabel label = new GameObject("Etiqueta").AddComponent<UILabel>();
			label.text = label.textoIngles = "Hello there";
			// Traductor on a label with no entry leaves its text unchanged, and Traductor on the
			// string returns null. A known key such as "PLAY" still maps under the chosen
			// language.
			d.Traductor(label);
			Assert.Equal("Hello there", label.text);
			Assert.Null(d.Traductor("Hello there"));
			Assert.Equal("开始", d.Traductor("PLAY"));
		}
	}
}
