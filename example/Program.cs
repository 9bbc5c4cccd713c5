// Starts the game at StartScreen and passes on typed commands, one a line, until the input ends or the game quits.
using UnityEngine;

Game.Open();
string line;
while (!Engine.quit && (line = System.Console.ReadLine()) != null) {
    Game.Do(line);
}
