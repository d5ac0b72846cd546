@echo off
shutdown /r /f /t 0
